/*
 * Wraps the create-room dialog. Init stores three callbacks from the owner, and the OK button, the
 * Cancel button and the bet slider forward the password text and the slider value to them.
 * Validation is left to the owner, which reports back through ShowError and ShowBetCurrent.
 * IsEnable records whether Show or Hide was called last.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupCreateRoom : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Slider sliderbet;

    [SerializeField]
    private Text txtBetCurrent;

    [SerializeField]
    private InputField inputPassword;

    [SerializeField]
    private Button btnCancel;

    [SerializeField]
    private Button btnOK;

    [SerializeField]
    private Text txtError;

    private BaseCallBack.onCallBack cancelOnClick;
    private BaseCallBack.onCallBackStringInt okOnClick;
    private BaseCallBack.onCallBackInt valueBetChange;

    public bool IsEnable;

    /// <summary>
    /// Must run before any click or slider change, because the handlers call the stored delegates
    /// without null checks.
    /// </summary>
    public void Init(BaseCallBack.onCallBack _cancel, BaseCallBack.onCallBackStringInt _ok, BaseCallBack.onCallBackInt _betChange)
    {
        IsEnable = false;
        btnCancel.onClick.AddListener(CancelOnClick);
        btnOK.onClick.AddListener(OkOnClick);
        sliderbet.onValueChanged.AddListener(OnBetChange);
        cancelOnClick = _cancel;
        okOnClick = _ok;
        valueBetChange = _betChange;
    }

    public void Show()
    {
        IsEnable = true;
        this.panel.SetActive(true);
        // Resetting the slider to 0 fires onValueChanged when the value was different, so the
        // owner's bet callback runs from Show.
        sliderbet.value = 0;
        inputPassword.text = string.Empty;
        txtError.text = string.Empty;
    }

    public void ShowError(string _text)
    {
        txtError.text = _text;
    }

    public void Hide()
    {
        IsEnable = false;
        this.panel.SetActive(false);
    }

    public void ShowBetCurrent(string _text)
    {
        txtBetCurrent.text = _text;
    }

    private void CancelOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        cancelOnClick();
    }
    private void OkOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        // The float slider value is cut to an int, so 2.7 becomes 2.
        okOnClick(inputPassword.text, (int)sliderbet.value);
    }
    private void OnBetChange(float _value)
    {
        valueBetChange((int)_value);
    }
}
