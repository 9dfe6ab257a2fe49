using System.Text.RegularExpressions;
using SA.Common.Pattern;
using Xunit;

/// <summary>
/// Covers ad calls through GlobalAdManager and the diamond store, checked through printed analytics
/// lines and persistent data.
/// </summary>
public class AdsAndStoreTests
{
    [Fact]
    public void BannerAndRewardedVideoGoThroughTheProvider()
    {
        using var game = new GameSession();
        var banner = game.Run("wait 0.1", "call GlobalAdManager showBanner bottom title");
        Assert.Contains("Analytics event: AdStarted_Banner {Placement=title, Alignment=bottom, AdProvider=adProviderObjects (UnityAdsProvider)}", banner);
        Assert.Contains("Banner shown: bottom", banner);

        bool rewarded = false;
        var video = game.Printed(() => GlobalAdManager.Instance.showVideoAds(() => rewarded = true, "continue"));
        Assert.True(rewarded);
        // The start event is printed before the provider shows the video, and the completion event
        // after it.
        Assert.Matches("AdStarted_Video.*\nAd shown: rewardedVideo\n.*AdComplete_Video", video);
        Assert.False(GlobalAdManager.Instance.blackScreen.activeSelf);
    }

    [Fact]
    public void InterstitialShowsOnlyEveryNthCallBehindTheBlackScreen()
    {
        using var game = new GameSession();
        game.Run("wait 3");
        // The first menu click after start shows no interstitial; only the second one does.
        Assert.DoesNotContain("AdStarted_Interstitial", game.Run("call GameHud menuClick", "wait 0.5"));
        var second = game.Run("call GameHud menuClick", "wait 0.5");
        Assert.Contains("Analytics event: AdStarted_Interstitial {Placement=game_to_menu", second);
        Assert.True(GlobalAdManager.Instance.blackScreen.activeSelf);
        // The black screen stays up after the interstitial and is only cleared once time passes.
        game.Run("wait 1");
        Assert.False(GlobalAdManager.Instance.blackScreen.activeSelf);
        var more = game.Run("call GameHud menuClick", "wait 0.5", "call GameHud menuClick", "wait 0.5");
        // Of the next two menu clicks, exactly one shows an interstitial.
        Assert.Single(Regex.Matches(more, "AdStarted_Interstitial"));

        // With cross-promotion on and no provider ready, no black screen is left over the game.
        LocalDataManager.Instance.localData.enableCrosspromotionInterstitial = true;
        UnityEngine.Advertisements.Advertisement.Initialize(null);
        game.Run("wait 1");
        GlobalAdManager.Instance.showInterstitial("game_to_menu");
        Assert.False(GlobalAdManager.Instance.blackScreen.activeSelf);
    }

    [Fact]
    public void StoreListsPacksAddsVideoRewardAndBuysNothingUnpaid()
    {
        using var game = new GameSession();
        game.Run(GameSession.toGarage);
        var store = game.Run("click store", "wait 1", "show");
        Assert.Contains("currencyLabel: 500x\nlocalPriceLabel: FREE", store);
        Assert.Contains("currencyLabel: 10000x\nlocalPriceLabel: 0.99 $", store);
        Assert.Contains("currencyLabel: 500000x\nlocalPriceLabel: 24.99 $", store);

        // Pack 0 is free, so it adds its 500 diamonds without any payment.
        game.Run("click ItemButtonStore(Clone) 0");
        Assert.Equal(500, DataManager.Instance.persistentObject.diamonds);

        // Button 1 is the first paid pack, diamonds_pack_0. The free pack has no product, so the
        // product index is one less than the button index.
        var unpaid = game.Run("click ItemButtonStore(Clone) 1", "click restore");
        Assert.Contains("Purchase diamonds_pack_0: unpaid", unpaid);
        Assert.Contains("Restore purchases: none", unpaid);
        Assert.DoesNotContain("Analytics transaction", unpaid);
        Assert.Equal(500, DataManager.Instance.persistentObject.diamonds);
        Assert.False(DataManager.Instance.persistentObject.analyticsUserType);
    }

    [Fact]
    public void PaidPurchaseAddsThePackAndMarksTheSpenderOnce()
    {
        using var game = new GameSession();
        game.Run(GameSession.toGarage);
        game.Run("click store", "wait 1");
        // purchasesSucceed lives on a shared singleton. It is reset in finally so later tests do
        // not see purchases that succeed.
        SA_Singleton<UM_InAppPurchaseManager>.Instance.purchasesSucceed = true;
        string paid;
        try
        {
            paid = game.Run("click ItemButtonStore(Clone) 2", "click ItemButtonStore(Clone) 2", "show");
        }
        finally
        {
            SA_Singleton<UM_InAppPurchaseManager>.Instance.purchasesSucceed = false;
        }
        // Two purchases of the same pack give 2 × 60000 = 120000.
        Assert.Equal(120000, DataManager.Instance.persistentObject.diamonds);
        // The spender event fires on the first paid purchase only, although the transaction is
        // logged twice.
        Assert.Single(Regex.Matches(paid, "Analytics event: Spender"));
        Assert.Equal(2, Regex.Matches(paid, "Analytics transaction: diamonds_pack_1 {Amount=4.99, Currency=USD}").Count);
        // After a paid purchase, the store view no longer shows removeAdsLabel.
        Assert.DoesNotContain("removeAdsLabel", paid);
    }
}
