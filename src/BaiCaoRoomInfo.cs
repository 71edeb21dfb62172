/// <summary>
/// Holds one mutable static integer, TIME, initialised to ten.
/// </summary>
public class BaiCaoRoomInfo
{
    public static int TIME = 10;
}
