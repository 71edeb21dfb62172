/*
 * Unity view that keeps the HistoryItem passed to Init and, on Show, copies its Type, Bet and Get
 * into three Text fields, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryItemView : MonoBehaviour
{
    [SerializeField]
    private Text TypeTxt;
    [SerializeField]
    private Text BetTxt;
    [SerializeField]
    private Text GetTxt;

    private HistoryItem item;

    public void Init(HistoryItem item)
    {
        this.item = item;
    }

    public void Show()
    {
        TypeTxt.text = item.Type;
        BetTxt.text = item.Bet;
        GetTxt.text = item.Get;
    }
}
