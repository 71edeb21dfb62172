/// <summary>The data a prize row is made with; the row's numbers come through KetQuaType.Show.</summary>
public class DataItemResult
{
}
