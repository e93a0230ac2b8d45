// Stand-in for Unity Ads (UnityEngine.Advertisements), a rewarded video: nothing is shown, and the
// video is reported to the caller's callback as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
