using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An invitation to a room. Its fields come from the server's "ivn" text in the order
/// host#roomId#level#gid#bet#chipRequire#password; OK passes the room and password on, or -1 when the user
/// has fewer chips than the room requires.
/// </summary>
public class PopupInvited : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Text txtHost;

    [SerializeField]
    private Text txtRoomId;

    [SerializeField]
    private Text txtBet;

    [SerializeField]
    private Button btnCancel;

    [SerializeField]
    private Button btnOk;

    private BaseCallBack.onCallBack cancelOnClick;
    private BaseCallBack.onCallBackIntString okOnClick;

    private int roomId;
    private long chipRequire;
    private string pass;

    public void Init(BaseCallBack.onCallBack _cancel, BaseCallBack.onCallBackIntString _ok)
    {
        btnCancel.onClick.AddListener(BtnCancelOnClick);
        btnOk.onClick.AddListener(BtnOkOnClick);
        cancelOnClick = _cancel;
        okOnClick = _ok;
    }

    public void Show(string _host, int _roomId, int _level, int _gid, long _bet, long _chipRequire, string _pass)
    {
        roomId = _roomId;
        chipRequire = _chipRequire;
        pass = _pass;
        txtHost.text = _host;
        txtRoomId.text = _roomId.ToString();
        txtBet.text = Utilities.GetStringMoneyByLong(_bet, false);
        panel.SetActive(true);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }

    private void BtnCancelOnClick()
    {
        cancelOnClick();
    }

    private void BtnOkOnClick()
    {
        if (MyInfo.CHIP < chipRequire)
            okOnClick(-1, string.Empty);
        else
            okOnClick(roomId, pass);
    }
}
