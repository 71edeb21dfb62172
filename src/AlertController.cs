using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alert every scene can raise, from the LoginScene on: it is kept across scene loads. OK hides it and runs
/// the caller's callback; the low-chip alert also offers a video for free chips.
/// </summary>
public class AlertController : MonoBehaviour
{
    public static AlertController api;

    [SerializeField]
    private PopupAlertManager popupAlert;

    [SerializeField]
    private Button btnWatchAds;

    void Awake()
    {
        if (api != null && api != this)
        {
            Destroy(gameObject);
            return;
        }
        api = this;
        DontDestroyOnLoad(gameObject);
        popupAlert.Init();
        btnWatchAds.onClick.AddListener(WatchAdsOnClick);
        btnWatchAds.gameObject.SetActive(false);
    }

    public void showAlert(string msg, BaseCallBack.onCallBack onOk = null)
    {
        btnWatchAds.gameObject.SetActive(false);
        popupAlert.Show(msg, () =>
        {
            popupAlert.Hide();
            if (onOk != null)
                onOk();
        });
    }

    public void showAlertWatchAds(string msg, GameObject chipTarget)
    {
        showAlert(msg);
        btnWatchAds.gameObject.SetActive(true);
    }

    private void WatchAdsOnClick()
    {
        popupAlert.Hide();
        VideoAdsManager.Instance.ShowAds(SFS.Instance.SendZoneRefreshData);
    }
}
