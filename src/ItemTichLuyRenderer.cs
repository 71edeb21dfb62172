using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One milestone of the cumulative top-up: the total to reach in VND, its chips and special-wheel spins, and
/// whether the player's total has reached it and whether its gift was received.
/// </summary>
public class ItemTichLuyRenderer : MonoBehaviour
{
    [SerializeField] private Text txtMilestone;
    [SerializeField] private Text txtChip;
    [SerializeField] private Text txtWheel;
    [SerializeField] private Image imgState;
    [SerializeField] private Sprite sprNotReached;
    [SerializeField] private Sprite sprReached;
    [SerializeField] private Sprite sprReceived;

    /// <summary>receiveIndex lists the indexes of the milestones already received; null when the player has not joined.
    /// Nothing in the code claims a gift, so the gift panel is not shown here.</summary>
    public void Init(long _currentTotal, long _milestone, long _chip, int _wheel, int _index, JSONNode _receiveIndex, GameObject _panelReceiveGift)
    {
        txtMilestone.text = Utilities.GetStringMoneyByLong(_milestone, false) + " VND";
        txtChip.text = Utilities.GetStringMoneyByLong(_chip, false);
        txtWheel.text = _wheel.ToString();

        bool received = false;
        for (int i = 0; _receiveIndex != null && i < _receiveIndex.Count; i++)
            if (_receiveIndex[i].AsInt == _index)
                received = true;
        imgState.sprite = received ? sprReceived : _currentTotal >= _milestone ? sprReached : sprNotReached;
    }
}
