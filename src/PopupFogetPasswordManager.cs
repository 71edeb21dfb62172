/*
 * Runs the forgot-password popup. Init wires the two buttons and the alert, ShowPanel clears the
 * email field, the error text and the alert, and OK does a rough email check before hiding the
 * panel and sending the address through API.Instance.RequestFogetPassword. The reply is parsed as
 * JSON and its message field is shown in the alert, whose close action only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class PopupFogetPasswordManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private InputField inputEmail;

    [SerializeField]
    private Button btnCancel;

    [SerializeField]
    private Button btnOk;

    [SerializeField]
    private PopupAlertManager Alert;

    [SerializeField]
    private Text txtError;

    /// <summary>
    /// Guards Init so repeated calls don't add the button listeners a second time.
    /// </summary>
    private bool IsInited;

    public void ShowPanel()
    {
        panel.SetActive(true);
        inputEmail.text = string.Empty;
        ShowError(string.Empty);
        HideALert();
    }
    public void ShowAlert(string _msg)
    {
        Alert.Show(_msg, Alert.Hide, false);
    }

    public void HidePanel()
    {
        panel.SetActive(false);
    }
    
    public void HideALert()
    {
        Alert.Hide();
    }

    public void Init()
    {
       
        if (IsInited)
            return;

        btnCancel.onClick.AddListener(BtnCancelOnClick);
        btnOk.onClick.AddListener(BtnOkOnClick);
        Alert.Init();
        IsInited = true;
    }

    void BtnCancelOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        HidePanel();
        HideALert();
    }

    void BtnOkOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        ShowError(string.Empty);

        string email = inputEmail.text;
        // The email only has to contain an '@' and a '.' somewhere, so 'a.b@c' passes.
        if (string.IsNullOrEmpty(email))
            ShowError("Vui lòng nhập địa chỉ email.");
        else if (!email.Contains("@") || !email.Contains("."))
            ShowError("Địa chỉ email không hợp lệ");
        else
        {
            // The panel is hidden before the request, so the reply appears in the alert on its
            // own.
            HidePanel();
            API.Instance.RequestFogetPassword(email, RspFogetPass);
        }
    }

    void RspFogetPass(string _json)
    {
        JSONNode data = JSONNode.Parse(_json);
        ShowAlert(data["message"]);
    }

    void ShowError(string _msg = "")
    {
        txtError.text = _msg;
    }
}
