using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of today's bets: its number, kind and stake; once the results are out also whether it won, the winnings
/// and how often the number came.
/// </summary>
public class ThangThuaModule : MonoBehaviour
{
    [SerializeField]
    private Text txtNumber;
    [SerializeField]
    private Text txtType;
    [SerializeField]
    private Text txtMoney;
    [SerializeField]
    private Text txtResult;
    [SerializeField]
    private Text txtWinMoney;
    [SerializeField]
    private Text txtCount;

    private DataItemBetToDay data;

    public void Init(DataItemBetToDay _data)
    {
        data = _data;
    }

    public void ShowBeforHaveResult(string _number, string _type, string _money)
    {
        txtNumber.text = _number;
        txtType.text = _type;
        txtMoney.text = Utilities.GetStringMoneyByLong(long.Parse(_money));
        txtResult.gameObject.SetActive(false);
        txtWinMoney.gameObject.SetActive(false);
        txtCount.gameObject.SetActive(false);
    }

    public void ShowAfterHaveResult(bool _win, string _number, string _type, string _money, string _winMoney, string _count)
    {
        ShowBeforHaveResult(_number, _type, _money);
        txtResult.text = _win ? "THẮNG" : "THUA";
        txtWinMoney.text = Utilities.GetStringMoneyByLong(long.Parse(_winMoney));
        txtCount.text = _count;
        txtResult.gameObject.SetActive(true);
        txtWinMoney.gameObject.SetActive(true);
        txtCount.gameObject.SetActive(true);
    }
}
