// Stand-in for Unity Ads 2.x (UnityEngine.Advertisements): always supported; an ad it shows reports Finished at once.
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
        // Test hook: set false to make every placement not ready.
        public static bool StandInReady = true;

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static bool testMode { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Advertisement.testMode = testMode;
        }

        // A null placement means the default one.
        public static bool IsReady(string placementId = null) => isInitialized && StandInReady;

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ads] show " + (placementId ?? "default"));
            showOptions?.resultCallback?.Invoke(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
