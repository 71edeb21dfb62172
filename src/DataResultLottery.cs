/// <summary>One day's lottery results: each prize's numbers as the server gives them, several joined by '|'.</summary>
public class DataResultLottery
{
    public string DacBiet;
    public string GiaiNhat;
    public string GiaiNhi;
    public string GiaiBa;
    public string GiaiTu;
    public string GiaiNam;
    public string GiaiSau;
    public string GiaiBay;
}
