/*
 * A password prompt for a locked room. Show remembers the room and the join callback, and OK hands
 * them the typed text. The panel stays open after OK, so the caller either calls Hide or reports a
 * wrong password through ShowError.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The password entry for a locked room: OK passes the room and the typed password on.</summary>
public class PopupJoinGameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Text txtRoomId;

    [SerializeField]
    private Text txtBet;

    [SerializeField]
    private Text txtHost;

    [SerializeField]
    private InputField inputPassword;

    [SerializeField]
    private Text txtError;

    [SerializeField]
    private Button btnOk;

    [SerializeField]
    private Button btnCancel;

    private int roomId;
    private BaseCallBack.onCallBackIntString joinOnClick;

    public void Init()
    {
        btnOk.onClick.AddListener(BtnOkOnClick);
        btnCancel.onClick.AddListener(BtnCancelOnClick);
    }

    public void Show(int _roomId, long _bet, string _host, BaseCallBack.onCallBackIntString _join)
    {
        roomId = _roomId;
        joinOnClick = _join;
        txtRoomId.text = _roomId.ToString();
        txtBet.text = Utilities.GetStringMoneyByLong(_bet, false);
        txtHost.text = _host;
        // Clearing the field and the error keeps the previous room's password or message from
        // showing on the next open.
        inputPassword.text = string.Empty;
        txtError.text = string.Empty;
        panel.SetActive(true);
    }

    public void ShowError(string _text)
    {
        txtError.text = _text;
    }

    public void Hide()
    {
        panel.SetActive(false);
    }

    private void BtnOkOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        // The password is passed exactly as typed, empty included; any check is left to the
        // callback.
        joinOnClick(roomId, inputPassword.text);
    }

    private void BtnCancelOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        Hide();
    }
}
