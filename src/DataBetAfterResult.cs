/// <summary>One of today's bets after the result: as before it, and whether it won, the winnings and how often the number came.</summary>
public class DataBetAfterResult
{
    public int index;
    public bool iwin;
    public string SoDanh;
    public string LoaiDe;
    public string TienCuoc;
    public string TienThang;
    public string SolanXuatHien;
}
