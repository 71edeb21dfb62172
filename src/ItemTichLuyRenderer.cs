using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One milestone of the cumulative top-up: the total to reach in VND, its chips and special-wheel spins. Once the
/// player's total reaches it and it is not yet received, its button claims it from the server, which credits the
/// chips; the popup's gift panel then shows.
/// </summary>
public class ItemTichLuyRenderer : MonoBehaviour
{
    [SerializeField] private Text txtMilestone;
    [SerializeField] private Text txtChip;
    [SerializeField] private Text txtWheel;
    [SerializeField] private Button btnReceive;
    [SerializeField] private GameObject objReceived;

    private int index;
    private GameObject panelReceiveGift;

    /// <summary>receiveIndex lists the indexes of the milestones already received; null when the player has not joined.</summary>
    public void Init(long _currentTotal, long _milestone, long _chip, int _wheel, int _index, JSONNode _receiveIndex, GameObject _panelReceiveGift)
    {
        index = _index;
        panelReceiveGift = _panelReceiveGift;
        txtMilestone.text = Utilities.GetStringMoneyByLong(_milestone, false) + " VND";
        txtChip.text = Utilities.GetStringMoneyByLong(_chip, false);
        txtWheel.text = _wheel.ToString();

        bool received = false;
        for (int i = 0; _receiveIndex != null && i < _receiveIndex.Count; i++)
            if (_receiveIndex[i].AsInt == _index)
                received = true;
        objReceived.SetActive(received);
        btnReceive.gameObject.SetActive(!received && _currentTotal >= _milestone);
        btnReceive.onClick.RemoveAllListeners();
        btnReceive.onClick.AddListener(BtnReceiveOnClick);
    }

    private void BtnReceiveOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        btnReceive.gameObject.SetActive(false);
        API.Instance.RequestReceiveNapTichLuy(index, RspReceive);
    }

    private void RspReceive(string _json)
    {
        JSONNode json = JSONNode.Parse(_json);
        if (json["status"].AsInt == 1)
        {
            MyInfo.CHIP = json["chip"].AsLong;
            objReceived.SetActive(true);
            panelReceiveGift.SetActive(true);
        }
        else
        {
            btnReceive.gameObject.SetActive(true);
            AlertController.api.showAlert(json["msg"].Value);
        }
    }
}
