using System;

/// <summary>
/// An ad network, on one of GlobalAdManager.adProviderObjects.
/// </summary>
public interface AdProviderInterface
{
    bool hasBanner();
    void showBanner(string bannerAlignment, Action onClick);
    void hideBanner();

    bool hasInterstitial();
    void showInterstitial(Action onClick, Action onFinished);

    bool hasVideo(string adPlacement);
    void showVideo(string adPlacement, Action onFinished);
}
