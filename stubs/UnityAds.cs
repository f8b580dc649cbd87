// Stand-in for Unity Ads: the rewarded video is always ready, and Show hands back result.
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
        // Watched to the end, unless a test sets another result
        public static ShowResult result = ShowResult.Finished;

        /// <summary>
        /// Always ready here, unlike Unity Ads.
        /// </summary>
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Video shows: " + placementId);
            options.resultCallback(result);
        }
    }
}
