/*
 * A settings panel whose log-out button runs whichever callback the last InitHome or InitLobby
 * stored; both buttons are wired once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The settings popup; on Home its log-out button logs out, in the lobby it has none when no callback is given.</summary>
public class PopupModuleManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Button btnLogOut;

    [SerializeField]
    private Button btnClose;

    private BaseCallBack.onCallBack logOutOnClick;

    void Awake()
    {
        btnClose.onClick.AddListener(Hide);
        btnLogOut.onClick.AddListener(BtnLogOutOnClick);
    }

    public void InitHome(BaseCallBack.onCallBack _logOut)
    {
        logOutOnClick = _logOut;
        // Home always shows the button, even with a null callback; in that case a tap only closes
        // the panel.
        btnLogOut.gameObject.SetActive(true);
    }

    public void InitLobby(BaseCallBack.onCallBack _logOut)
    {
        logOutOnClick = _logOut;
        btnLogOut.gameObject.SetActive(_logOut != null);
    }

    public void Show()
    {
        panel.SetActive(true);
    }

    public void Hide()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        panel.SetActive(false);
    }

    private void BtnLogOutOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        // The panel closes before the callback runs, so it is already hidden if the callback logs
        // out or changes scene.
        panel.SetActive(false);
        if (logOutOnClick != null)
            logOutOnClick();
    }
}
