/// <summary>
/// Data holder for a shop entry; every field, prices included, is a public string.
/// </summary>
public class ItemShopDapHeo
{
    public string id;
    public string price_vnd;
    public string price_usd;
    public string turn;
    public string StoreId;
}
