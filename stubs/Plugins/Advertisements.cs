// Stand-in for Unity Ads (UnityEngine.Advertisements, the Show with a result callback): no ad network is
// here, so there is never a video and every Show answers Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("ads: no video for " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }
}
