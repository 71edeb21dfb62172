using UnityEngine;
using UnityEngine.UI;

/// <summary>One row of the event's board: rank, name, wins and losses. Init may run again on a reused row.</summary>
public class ItemTopWinEventView : MonoBehaviour
{
    private Text txtRank;
    private Text txtName;
    private Text txtWin;
    private Text txtLose;

    public void Init()
    {
        txtRank = transform.GetChild(0).GetComponent<Text>();
        txtName = transform.GetChild(1).GetComponent<Text>();
        txtWin = transform.GetChild(2).GetComponent<Text>();
        txtLose = transform.GetChild(3).GetComponent<Text>();
    }

    public void Show(int _index, string _name, int _win, int _lose)
    {
        txtRank.text = (_index + 1).ToString();
        txtName.text = _name;
        txtWin.text = _win.ToString();
        txtLose.text = _lose.ToString();
    }
}
