/*
 * Wires the forgot-password popup, then tries an automatic login from PlayerPrefs and moves to the
 * home scene on success.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The LoginScene: logs in with the saved name and password, then goes to Home; forgot-password is here too.</summary>
public class LoginController : MonoBehaviour
{
    [SerializeField]
    private PopupFogetPasswordManager popupFogetPassword;

    [SerializeField]
    private Button btnFogetPassword;

    void Start()
    {
        popupFogetPassword.Init();
        btnFogetPassword.onClick.AddListener(popupFogetPassword.ShowPanel);
        string pass = PlayerPrefs.GetString("password");
        // With no saved password nothing is sent and the scene waits for the user.
        if (!string.IsNullOrEmpty(pass))
        {
            LoadingManager.Instance.ENABLE = true;
            SFS.Instance.Login(PlayerPrefs.GetString("username"), pass, OnLoggedIn, OnLoginError);
        }
    }

    private void OnLoggedIn()
    {
        GameHelper.ChangeScene(GameScene.HomeSceneV2);
    }

    private void OnLoginError(string msg)
    {
        // Only the error path hides the panel; on success it stays up through the scene change.
        LoadingManager.Instance.ENABLE = false;
        AlertController.api.showAlert(msg);
    }
}
