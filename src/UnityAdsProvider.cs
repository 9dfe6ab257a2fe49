using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads as an ad provider: interstitials on GlobalAdManager.VIDEO_ZONE_ID and rewarded videos
/// on GlobalAdManager.REWARD_ZONE_ID. Starts with the game id of the AdCodes sheet.
/// </summary>
public class UnityAdsProvider : MonoBehaviour, AdProviderInterface
{
    void Start()
    {
        LocalDataManager.Instance.getLocalData(() =>
        {
            Advertisement.Initialize(LocalDataManager.Instance.localData.unityAdsGameId);
        });
    }

    public bool hasBanner()
    {
        return Advertisement.IsReady();
    }

    public void showBanner(string bannerAlignment, Action onClick)
    {
        Advertisement.ShowBanner(bannerAlignment);
    }

    public void hideBanner()
    {
        Advertisement.HideBanner();
    }

    public bool hasInterstitial()
    {
        return Advertisement.IsReady(GlobalAdManager.VIDEO_ZONE_ID);
    }

    public void showInterstitial(Action onClick, Action onFinished)
    {
        Advertisement.Show(GlobalAdManager.VIDEO_ZONE_ID, new ShowOptions { resultCallback = (ShowResult result) => onFinished() });
    }

    public bool hasVideo(string adPlacement)
    {
        return Advertisement.IsReady(GlobalAdManager.REWARD_ZONE_ID);
    }

    /// <summary>
    /// onFinished runs only for a video watched to the end.
    /// </summary>
    public void showVideo(string adPlacement, Action onFinished)
    {
        Advertisement.Show(GlobalAdManager.REWARD_ZONE_ID, new ShowOptions { resultCallback = (ShowResult result) =>
        {
            if (result == ShowResult.Finished)
                onFinished();
        } });
    }
}
