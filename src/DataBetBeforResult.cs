/// <summary>One of today's bets before the result: its row, number, kind and stake.</summary>
public class DataBetBeforResult
{
    public int index;
    public string SoDanh;
    public string LoaiDe;
    public string TienCuoc;
}
