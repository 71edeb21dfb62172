/// <summary>
/// Holds one static, writable integer TIME, set to 10 initially.
/// </summary>
public class TLMNRoomInfo
{
    public static int TIME = 10;
}
