// Stand-ins for Unity Ads (UnityEngine.Advertisements) and the Chartboost manager. No ad is ever on
// screen: a shown ad prints its placement and reports Finished.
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
        static string gameId;

        public static void Initialize(string gameId) => Advertisement.gameId = gameId;

        /// <summary>Every placement is ready once initialized with a game id.</summary>
        public static bool IsReady(string placementId = null) => !string.IsNullOrEmpty(gameId);

        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady(placementId);
            if (ready) Debug.Log("Ad shown: " + (placementId ?? "default"));
            options?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }

        public static void ShowBanner(string position) => Debug.Log("Banner shown: " + position);
        public static void HideBanner() => Debug.Log("Banner hidden");
    }
}

public class ChartboostCustomManager : UnityEngine.MonoBehaviour
{
    /// <summary>True when a Chartboost ad took the back press; none is ever on screen.</summary>
    public bool onBackPressed() => false;
}
