using UnityEngine;
using UnityEngine.UI;

/// <summary>One SMS top-up of the shop: its cost in VND, the chips and gold it gives; a click asks for it by its cost.</summary>
public class ItemSmsView : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Sprite[] sprIcons;
    [SerializeField] private Text txtCost;
    [SerializeField] private Text txtChip;
    [SerializeField] private Text txtGold;
    [SerializeField] private Button btnBuy;

    private string cost;
    private BaseCallBack.onCallBackString onClick;

    /// <summary>
    /// Index counts from 1 and picks the item's picture. The SMS text is the first provider's, so it is not shown:
    /// the shop takes the chosen provider's text on click.
    /// </summary>
    public void Init(int _index, string _cost, string _chip, string _gold, string _sms, BaseCallBack.onCallBackString _onClick)
    {
        if (_index <= sprIcons.Length)
            imgIcon.sprite = sprIcons[_index - 1];
        txtCost.text = Utilities.GetStringMoneyByLong(long.Parse(_cost), false) + " VND";
        txtChip.text = Utilities.GetStringMoneyByLong(long.Parse(_chip), false);
        txtGold.text = Utilities.GetStringMoneyByLong(long.Parse(_gold), false);
        cost = _cost;
        onClick = _onClick;
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(BtnBuyOnClick);
    }

    private void BtnBuyOnClick()
    {
        onClick(cost);
    }
}
