/*
 * Shows the rewarded placement and turns the result into the reward or an alert. A finished video
 * runs the callback, a skipped one asks the player to watch to the end, and any other result says
 * no video is available.
 */
using UnityEngine.Advertisements;

/// <summary>Rewarded video ads: the reward is given only for a video watched to the end.</summary>
public class VideoAdsManager
{
    public static readonly VideoAdsManager Instance = new VideoAdsManager();

    private const string placementId = "rewardedVideo";

    public void ShowAds(BaseCallBack.onCallBack _onReward)
    {
        ShowOptions o = new ShowOptions();
        // The lambda carries _onReward into the callback, because the ad result arrives without
        // it.
        o.resultCallback = result => HandleShowResult(result, _onReward);
        Advertisement.Show(placementId, o);
    }

    private void HandleShowResult(ShowResult result, BaseCallBack.onCallBack _onReward)
    {
        if (result == ShowResult.Finished)
        {
            // With a null callback, a finished video gives nothing.
            if (_onReward != null)
                _onReward();
        }
        else if (result == ShowResult.Skipped)
        {
            AlertController.api.showAlert("Bạn phải xem hết video mới nhận được quà!");
        }
        else
        {
            AlertController.api.showAlert("Hiện không có video nào khả dụng, vui lòng quay lại sau");
        }
    }
}
