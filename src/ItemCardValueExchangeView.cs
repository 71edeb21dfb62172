using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of the exchange: its face value, its gold cost and its provider's picture. A lock labelled with the
/// VIP level that opens it covers the card and takes its clicks, as the lock's overlay does on screen.
/// </summary>
public class ItemCardValueExchangeView : MonoBehaviour
{
    [SerializeField] private Image imgProvider;
    [SerializeField] private Text txtValue;
    [SerializeField] private Text txtGold;
    [SerializeField] private Button btnCard;
    [SerializeField] private GameObject objLock;
    [SerializeField] private Text txtLock;

    private int index;
    private BaseCallBack.onCallBackInt onClick;

    public void Init(int _index, int _value, int _gold, Sprite _provider, BaseCallBack.onCallBackInt _onClick)
    {
        index = _index;
        onClick = _onClick;
        txtValue.text = Utilities.GetStringMoneyByLong(_value, false);
        txtGold.text = Utilities.GetStringMoneyByLong(_gold, false);
        ShowSpriteProvider(_provider);
        btnCard.onClick.RemoveAllListeners();
        btnCard.onClick.AddListener(BtnCardOnClick);
    }

    public void ShowSpriteProvider(Sprite _provider)
    {
        imgProvider.sprite = _provider;
    }

    public void ShowLock(int _vipLevel)
    {
        txtLock.text = "VIP " + _vipLevel;
        objLock.SetActive(true);
    }

    public void HideLock()
    {
        objLock.SetActive(false);
    }

    private void BtnCardOnClick()
    {
        if (objLock.activeSelf)
            return;
        onClick(index);
    }
}
