using UnityEngine;
using UnityEngine.UI;

/// <summary>One row of the richest players' board: rank, name and chips. Init may run again on a reused row.</summary>
public class ItemTopChipView : MonoBehaviour
{
    private Text txtRank;
    private Text txtName;
    private Text txtChip;

    public void Init()
    {
        txtRank = transform.GetChild(0).GetComponent<Text>();
        txtName = transform.GetChild(1).GetComponent<Text>();
        txtChip = transform.GetChild(2).GetComponent<Text>();
    }

    public void Show(int _index, string _name, long _chip)
    {
        txtRank.text = (_index + 1).ToString();
        txtName.text = _name;
        txtChip.text = Utilities.GetStringMoneyByLong(_chip);
    }
}
