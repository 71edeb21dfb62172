using UnityEngine;
using UnityEngine.UI;

/// <summary>One gold-to-chip offer of the exchange: the chips it gives and the gold it costs; a click tells the popup its index.</summary>
public class ItemChipExchangeView : MonoBehaviour
{
    [SerializeField] private Text txtChip;
    [SerializeField] private Text txtGold;
    [SerializeField] private Button btnChip;

    private int index;
    private BaseCallBack.onCallBackInt onClick;

    public void Init(int _index, int _chip, int _gold, BaseCallBack.onCallBackInt _onClick)
    {
        index = _index;
        onClick = _onClick;
        txtChip.text = Utilities.GetStringMoneyByLong(_chip, false);
        txtGold.text = Utilities.GetStringMoneyByLong(_gold, false);
        btnChip.onClick.RemoveAllListeners();
        btnChip.onClick.AddListener(BtnChipOnClick);
    }

    private void BtnChipOnClick()
    {
        onClick(index);
    }
}
