// Stand-in of the Unity Ads service (UnityEngine.Advertisements), plain, for running the game's scripts outside
// Unity: once initialized an ad is always ready, and showing one plays nothing and reports it finished.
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
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId, ShowOptions showOptions) => showOptions?.resultCallback?.Invoke(ShowResult.Finished);
    }
}
