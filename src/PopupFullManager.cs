/*
 * A reusable confirm dialog. Init wires both buttons once. Each Show sets the texts and replaces
 * the callbacks of the previous Show. Neither button hides the panel, so a callback that should
 * close it must call Hide itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A confirm dialog: a title, a text, and two buttons that each run the caller's callback.</summary>
public class PopupFullManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Text txtTitle;

    [SerializeField]
    private Text txtContent;

    [SerializeField]
    private Button btnCancel;

    [SerializeField]
    private Button btnOk;

    private BaseCallBack.onCallBack cancelOnClick;
    private BaseCallBack.onCallBack okOnClick;

    public void Init()
    {
        // Clearing the listeners first means a second Init leaves one listener per button, not two
        // callbacks per tap.
        btnCancel.onClick.RemoveAllListeners();
        btnOk.onClick.RemoveAllListeners();
        btnCancel.onClick.AddListener(BtnCancelOnClick);
        btnOk.onClick.AddListener(BtnOkOnClick);
    }

    public void Show(string _title, string _content, BaseCallBack.onCallBack _cancel, BaseCallBack.onCallBack _ok)
    {
        txtTitle.text = _title;
        txtContent.text = _content;
        cancelOnClick = _cancel;
        okOnClick = _ok;
        panel.SetActive(true);
    }

    public void Show(string _content, BaseCallBack.onCallBack _cancel, BaseCallBack.onCallBack _ok)
    {
        Show(string.Empty, _content, _cancel, _ok);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }

    private void BtnCancelOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        // A null callback only plays the click; Show accepts null for either button.
        if (cancelOnClick != null)
            cancelOnClick();
    }

    private void BtnOkOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        if (okOnClick != null)
            okOnClick();
    }
}
