using UnityEngine;
using UnityEngine.UI;

/// <summary>One in-app pack of the shop: its price in dollars, the chips and gold it gives; a click buys it by product id.</summary>
public class ItemInAppView : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Sprite[] sprIcons;
    [SerializeField] private Text txtPrice;
    [SerializeField] private Text txtChip;
    [SerializeField] private Text txtGold;
    [SerializeField] private Button btnBuy;

    private string productId;
    private BaseCallBack.onCallBackString onClick;

    /// <summary>Index counts from 1 and picks the pack's picture; chip and gold come formatted.</summary>
    public void Init(int _index, string _price, string _chip, string _gold, string _productId, BaseCallBack.onCallBackString _onClick)
    {
        if (_index <= sprIcons.Length)
            imgIcon.sprite = sprIcons[_index - 1];
        txtPrice.text = _price + "$";
        txtChip.text = _chip;
        txtGold.text = _gold;
        productId = _productId;
        onClick = _onClick;
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(BtnBuyOnClick);
    }

    private void BtnBuyOnClick()
    {
        onClick(productId);
    }
}
