using UnityEngine;
using UnityEngine.UI;

/// <summary>The free-chip video panel: after a watched video the server is asked for the user's chips again.</summary>
public class PopupVideoReward : MonoBehaviour
{
    [SerializeField]
    private Button btnWatch;

    [SerializeField]
    private Button btnClose;

    public void initFirstTime()
    {
        btnWatch.onClick.AddListener(BtnWatchOnClick);
        btnClose.onClick.AddListener(Hide);
    }

    private void BtnWatchOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        VideoAdsManager.Instance.ShowAds(SFS.Instance.SendZoneRefreshData);
    }

    private void Hide()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        gameObject.SetActive(false);
    }
}
