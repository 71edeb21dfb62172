/*
 * Runs the player profile popup, whose right side shows one of three panels: info, change password
 * or avatar picker, chosen through SetEnablePanelRight. Show copies the shared MyInfo values into
 * the texts, inputs and gender toggles. Save validates the email and sends ID, phone, email and
 * the avatar name, and RspUpdateUserInfo writes the returned fields back to MyInfo before calling
 * the save callback. The avatar grid is built lazily on first use, and a picked avatar is only
 * previewed until the update response stores it. Init must run before any button handler, since it
 * stores the callbacks.
 */
#region

using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class PopupInfomationManager : MonoBehaviour
{
    #region SERI FIELD

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private GameObject panelInfo;
    [SerializeField]
    private GameObject panelChangePass;
    [SerializeField]
    private Transform trsfPopup;

    [SerializeField]
    private Button btnSave;
    [SerializeField]
    private Button btnChangePass;
    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Image imgAvatar;
    [SerializeField]
    private Image imgBorderAvt;

    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtChip, txtGold;
    [SerializeField]
    private Text txtWin, txtLose, txtDraw;
    [SerializeField]
    private InputField inputUsername;
    [SerializeField]
    private InputField inputPhone;
    [SerializeField]
    private InputField inputEmail;
    [SerializeField]
    private InputField inputID;
    [SerializeField]
    private Toggle toggleMale, toggleFemale, toggleNone;
    private BaseCallBack.onCallBack saveClick;
    private BaseCallBack.onCallBack closeClick;

    [SerializeField]
    private Text txtErrorInfo;

    [Header("CHANGE AVATAR")]
    [SerializeField]
    private GameObject panelAvatar;
    [SerializeField]
    private Transform trsfAvatarParent;
    [SerializeField]
    private Button btnChangeAvatar, btnUpdateAvatar, btnCancelUpdateAvatar;
    [SerializeField]
    private GameObject objAvatar;

    #endregion


    /// <summary>
    /// Registers the button handlers and stores both callbacks. LoginType is read from PlayerPrefs,
    /// with -1 when nothing is saved. Only a Facebook login hides the change-avatar button and
    /// leaves it without a handler.
    /// </summary>
    public void Init(BaseCallBack.onCallBack _saveClick, BaseCallBack.onCallBack _closeClick)
    {
        btnSave.onClick.AddListener(BtnSaveOnClick);
        btnChangePass.onClick.AddListener(BtnChangePassOnClick);

        btnClose.onClick.AddListener(BtnCloseOnClick);

        btnCancelPass.onClick.AddListener(BtnCancelPassOnClick);
        btnUpdatePass.onClick.AddListener(BtnUpdatePassOnClick);

        LoginType type = (LoginType)PlayerPrefs.GetInt("LoginType", -1);
        if (type == LoginType.Facebook)
        {
            btnChangeAvatar.gameObject.SetActive(false);
        }
        else
        {
            btnChangeAvatar.gameObject.SetActive(true);
            btnChangeAvatar.onClick.AddListener(BtnChangeAvatarOnClick);
        }
        btnUpdateAvatar.onClick.AddListener(BtnUpdateAvatarOnClick);
        btnCancelUpdateAvatar.onClick.AddListener(BtnCancelUpdateAvatarOnClick);

        saveClick = _saveClick;
        closeClick = _closeClick;
    }


    public void LogOutOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        SFS.Instance.LogOut();
    }


    private void BtnCloseOnClick()
    {
        // Calls the close callback given to Init; if that callback is null, this throws
        // NullReferenceException.
        closeClick();
    }

    public void Show()
    {
        panel.SetActive(true);

        txtName.text = MyInfo.NAME;
        txtChip.text = Utilities.GetStringMoneyByLong(MyInfo.CHIP, false);
        txtGold.text = Utilities.GetStringMoneyByLong(MyInfo.GOLD, false);
        imgAvatar.sprite = MyInfo.sprAvatar;

        imgBorderAvt.sprite = DataHelper.GetVip(MyInfo.VIPPOINT);

        inputUsername.text = MyInfo.NAME;
        inputEmail.text = MyInfo.EMAIL;
        inputID.text = MyInfo.CMND;
        inputPhone.text = MyInfo.PHONE;
        // Gender values -1, 0 and 1 select none, male and female; any other value leaves the
        // toggles as they were.
        if (MyInfo.GENDER == -1)
            toggleNone.isOn = true;
        else if (MyInfo.GENDER == 0)
            toggleMale.isOn = true;
        else if (MyInfo.GENDER == 1)
            toggleFemale.isOn = true;

        // Always opens on the info panel, which also clears both error texts and the password
        // inputs.
        SetEnablePanelRight(true, false, false);

        GameHelper.DoOpen(trsfPopup, OnShow);
    }

    void OnShow()
    {

    }

    public void Hide()
    {
        GameHelper.DoClose(trsfPopup, OnHide);
    }

    void OnHide()
    {
        panel.SetActive(false);
    }

    #region INFO

    private void BtnSaveOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        ShowErrorInfo();

        bool email = inputEmail.text.Contains("@") && inputEmail.text.Contains(".");

        if (!email)
        {
            if (string.IsNullOrEmpty(inputEmail.text))
            {
                API.Instance.RequestUpdateUserInfo(inputID.text, inputPhone.text, inputEmail.text, MyInfo.AvatarName, RspUpdateUserInfo);
            }
            else
            {
                ShowErrorInfo("Email không hợp lệ.");
            }
        }
        else
        {
            API.Instance.RequestUpdateUserInfo(inputID.text, inputPhone.text, inputEmail.text, MyInfo.AvatarName, RspUpdateUserInfo);
        }
    }

    private void ShowErrorInfo(string _msg = "")
    {
        txtErrorInfo.text = _msg;
    }

    private void BtnChangeAvatarOnClick()
    {
        ShowPanelAvatar();
    }

    private void BtnCancelUpdateAvatarOnClick()
    {
        // Undoes the preview set by ItemAvatarInfoOnClick by restoring the saved avatar sprite.
        imgAvatar.sprite = MyInfo.sprAvatar;
        SetEnablePanelRight(true, false, false);
    }

    #endregion

    #region AVATAR

    /// <summary>
    /// Creates one grid item per entry from DataHelper.GetAvatars, each reporting clicks to
    /// ItemAvatarInfoOnClick. It then sets isInited and calls ShowPanelAvatar again, which this
    /// time only switches to the avatar panel.
    /// </summary>
    private void InitAvatar()
    {
        Dictionary<string, Sprite> dicAvatars = DataHelper.GetAvatars();

        foreach (string nameAvt in dicAvatars.Keys)
        {
            GameObject go = Instantiate(objAvatar);
            go.transform.SetParent(trsfAvatarParent);
            go.transform.localScale = Vector3.one;
            go.GetComponent<ItemAvatarInfoView>().Init(nameAvt, dicAvatars[nameAvt], ItemAvatarInfoOnClick);
        }

        isInited = true;
        ShowPanelAvatar();
    }

    private string nameAvtCurrent = string.Empty;
    /// <summary>
    /// Only previews the choice: the name is kept for BtnUpdateAvatarOnClick, and MyInfo stays
    /// unchanged.
    /// </summary>
    private void ItemAvatarInfoOnClick(string _name)
    {
        nameAvtCurrent = _name;
        imgAvatar.sprite = DataHelper.GetAvatar(_name);
    }

    private void BtnUpdateAvatarOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        API.Instance.RequestUpdateUserAvatar(nameAvtCurrent, RspUpdateAvatar);
        // The zone refresh is sent right away, without waiting for RspUpdateAvatar.
        SFS.Instance.SendZoneRefreshData();
    }

    private void RspUpdateAvatar(string _json)
    {
        Debug.Log("Update AVATAR: " + JSONNode.Parse(_json).Value);
        JSONNode dataJson = JSONNode.Parse(_json);
        // A non-empty code field marks a failed update, and the method returns without touching
        // MyInfo or the panels.
        if (!string.IsNullOrEmpty(dataJson["code"].Value))
            return;
        // On success, the avatar name the server returns, not the local pick, becomes the stored
        // avatar, and its sprite replaces MyInfo.sprAvatar.
        nameAvtCurrent = dataJson["avatar"].Value;
        MyInfo.AvatarName = nameAvtCurrent;
        Debug.LogError("JALVENOR=====MyInfo.AvatarName==========" + MyInfo.AvatarName);
        MyInfo.sprAvatar = DataHelper.GetAvatar(nameAvtCurrent);
        SetEnablePanelRight(true, false, false);
    }

    /// <summary>
    /// InitAvatar sets this flag, so the avatar items are instantiated only once per component.
    /// </summary>
    bool isInited = false;
    private void ShowPanelAvatar()
    {
        Debug.Log("SHOW AVATAR - INITED - " + isInited);
        if (isInited)
        {
            SetEnablePanelRight(false, false, true);
        }
        else
        {
            InitAvatar();
        }
    }

    #endregion

    #region PASSWORD

    [SerializeField]
    private InputField inputOldPass;
    [SerializeField]
    private InputField inputNewPass1;
    [SerializeField]
    private InputField inputNewPass2;
    [SerializeField]
    private Button btnCancelPass;
    [SerializeField]
    private Button btnUpdatePass;

    [SerializeField]
    private Text txtErrorPass;

    private void BtnChangePassOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        SetEnablePanelRight(false, true, false);
        inputOldPass.text = inputNewPass1.text = inputNewPass2.text = string.Empty;
        ShowErrorPass();
    }

    private void BtnCancelPassOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        SetEnablePanelRight(true, false, false);
    }

    private void BtnUpdatePassOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        ShowErrorPass();

        // The checks run in order and stop at the first failure: empty old password, an empty new
        // field, a mismatch, fewer than 6 characters, more than 20. Example: matching new
        // passwords abc12 have length 5 and get the minimum-length message, and an empty new field
        // gets that same message.
        if (string.IsNullOrEmpty(inputOldPass.text))
        {
            ShowErrorPass("Mật khẩu sai");
        }
        else if (string.IsNullOrEmpty(inputNewPass1.text) || string.IsNullOrEmpty(inputNewPass2.text))
        {
            ShowErrorPass("Mật khẩu chứa ít nhất " +
                          6 +
                          " ký tự.");
        }
        else if (!inputNewPass1.text.Equals(inputNewPass2.text))
        {
            ShowErrorPass("Xác nhận mật khẩu không trùng khớp.");
        }
        else if (inputNewPass1.text.Length < 6)
        {
            ShowErrorPass("Mật khẩu chứa ít nhất " + 6 + " ký tự.");
        }
        else if (inputNewPass1.text.Length > 20)
        {
            ShowErrorPass("Mật khẩu chứa nhiều nhất " + 20 + " ký tự.");
        }
        else
        {
            // Reached only when both new entries match and are 6 to 20 characters long.
            API.Instance.RequestUpdatePassword(inputOldPass.text, inputNewPass1.text, RspUpdatePass);
        }
    }

    private void RspUpdatePass(string _json)
    {
        Debug.Log(_json);
        JSONNode dataJson = JSONNode.Parse(_json);
        // A non-empty code means failure; its message is shown only when the server sent one,
        // otherwise the error text stays blank.
        if (!string.IsNullOrEmpty(dataJson["code"].Value))
        {
            if (!string.IsNullOrEmpty(dataJson["message"].Value))
            {
                ShowErrorPass(dataJson["message"].Value);
            }
        }
        else
        {
            // Saves the new password read from inputNewPass1 when the response arrives, so the
            // field must still hold it; switching panels first clears it.
            GameHelper.SavePass(inputNewPass1.text);
            ShowErrorPass("Đổi mật khẩu thành công.");
        }
    }

    private void ShowErrorPass(string _msg = "")
    {
        txtErrorPass.text = _msg;
    }

    #endregion

    #region UTILS

    /// <summary>
    /// Shows the panels whose flags are true, and every caller passes exactly one true flag. Each
    /// switch also blanks both error texts and all three password inputs.
    /// </summary>
    private void SetEnablePanelRight(bool _isInfo, bool _isPass, bool _isAvatar)
    {
        panelInfo.SetActive(_isInfo);
        panelChangePass.SetActive(_isPass);
        panelAvatar.SetActive(_isAvatar);

        ShowErrorInfo();
        ShowErrorPass();

        ClearPassword();
    }

    private void ClearPassword()
    {
        inputOldPass.text = inputNewPass1.text = inputNewPass2.text = string.Empty;
    }

    #endregion

    #region REQUEST

    private void RspUpdateUserInfo(string _json)
    {
        Debug.Log(_json);
        JSONNode dataJson = JSONNode.Parse(_json);
        // Expects an info object holding phone, cmnd and email. These values overwrite MyInfo
        // whatever the user typed, and then the save callback from Init runs.
        JSONNode info = dataJson["info"];
        MyInfo.PHONE = info["phone"].Value;
        MyInfo.CMND = info["cmnd"].Value;
        MyInfo.EMAIL = info["email"].Value;

        saveClick();
    }

    #endregion
}
