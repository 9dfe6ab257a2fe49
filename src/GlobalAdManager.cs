/*
 * Routes ad requests for banners, interstitials and rewarded-style videos to a list of provider
 * objects and records each attempt with analytics events. Each show call logs every provider's
 * availability, then hands the request to the first provider in adProviderObjects that reports the
 * ad type, so array order sets priority. If none has one, an "AdEmpty" event is sent instead.
 * Interstitials can also be frequency-capped per event slot through counters built in CustomStart
 * from values in LocalDataManager's loaded data. The optional blackScreen object covers the game
 * while an interstitial or video runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GlobalAdManager : PersistentLocalSingleton<GlobalAdManager>
{  
	private const bool CROSSPROMOTION = true;
	public const string VIDEO_ZONE_ID   = "video";
    public const string REWARD_ZONE_ID  = "rewardedVideo";

    public GameObject blackScreen;

    /// <summary>
    /// Every element must carry an AdProviderInterface component; each method calls GetComponent on
    /// it without a null check.
    /// </summary>
    public GameObject[] adProviderObjects;

    /// <summary>
    /// Slot i holds how many calls to showInterstitial(int, ...) are needed before one ad is shown,
    /// and adIndexNumber counts toward it.
    /// </summary>
    internal int[] adIndexMax;
    internal int[] adIndexNumber;

    /// <summary>
    /// The frequency cap slot of each interstitial event, for showInterstitial(int, ...).
    /// </summary>
    public static class InterstitialEvents
    {
        public const int Back = 0;
    }
	
    /// <summary>
    /// Reads localData when the singleton starts, so the cap values are whatever LocalDataManager
    /// holds at that moment. Slot 0 takes showInterstitialAfterContinue and slot 1 takes
    /// showInterstitialAfterRestart.
    /// </summary>
    protected override void CustomStart()
    {
		if(blackScreen)
					blackScreen.SetActive(false);

        adIndexMax = new int[] {
			LocalDataManager.Instance.localData.showInterstitialAfterContinue,
			LocalDataManager.Instance.localData.showInterstitialAfterRestart
		};

        adIndexNumber = new int[adIndexMax.Length];
        Array.Clear(adIndexNumber, 0, adIndexNumber.Length); 
    }
    
	public bool hasBanner()
    {
		foreach(GameObject child in adProviderObjects)
    	{
    		if (child.GetComponent<AdProviderInterface>().hasBanner()) return true;
    	}
		return false;
    }
    
	/// <summary>
	/// Exceptions thrown anywhere in the loop, including a missing provider component, are caught
	/// and only their message is logged.
	/// </summary>
	public void showBanner(string bannerAlignment, string adPlacement)
	{
        try
        {
			foreach(GameObject child in adProviderObjects)
        	print("Banner: "+child.GetComponent<AdProviderInterface>() + " has add: "+child.GetComponent<AdProviderInterface>().hasBanner());

			if (hasBanner())
			{	
				foreach(GameObject child in adProviderObjects)
				{	
					if(child.GetComponent<AdProviderInterface>().hasBanner())
					{
						AnalyticsManager.Instance.SendEventHit("AdStarted_Banner", new Dictionary<string, object>{
							{"Placement", adPlacement},
							{"Alignment", bannerAlignment},
							{"AdProvider", child.GetComponent<AdProviderInterface>().ToString()}
						});
						
						GameObject providerObject = child;
						// The click callback reads the provider through providerObject, so the
						// event names the provider that actually served the banner.
						child.GetComponent<AdProviderInterface>().showBanner(bannerAlignment, () => {//OnClick
							AnalyticsManager.Instance.SendEventHit("AdClick_Banner", new Dictionary<string, object>{
								{"Placement", adPlacement},
								{"Alignment", bannerAlignment},
								{"AdProvider", providerObject.GetComponent<AdProviderInterface>().ToString()}
							});
						});
						// Only one provider shows the banner; break stops lower-priority providers
						// from also showing one.
						break;
					}
				}
			} else {
				AnalyticsManager.Instance.SendEventHit("AdEmpty_Banner", new Dictionary<string, object>{
					{"Placement", adPlacement},
					{"Alignment", bannerAlignment}
				});
			}
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    
	/// <summary>
	/// Every provider is told to hide, not only the one that showed the banner, because the one
	/// that showed it is not tracked.
	/// </summary>
	public void hideBanner()
    {
		foreach(GameObject child in adProviderObjects)
    	{
    		child.GetComponent<AdProviderInterface>().hideBanner();
	    }
    }
    
	public bool hasInterstitial()
    {
		// When the crosspromotion flag is on, this returns true without asking any provider.
		if(LocalDataManager.Instance.localData.enableCrosspromotionInterstitial) return true;

		foreach(GameObject child in adProviderObjects)
    	{
    		if (child.GetComponent<AdProviderInterface>().hasInterstitial()) return true;
    	}
		return false;
    }
    
	public void showInterstitial(string adPlacement, Action onFinished = null)
    {
        try
        {
			foreach(GameObject child in adProviderObjects)
        	print("Interstitial: "+child.GetComponent<AdProviderInterface>() + " has add: "+child.GetComponent<AdProviderInterface>().hasInterstitial());

			// With ads turned off, the call does nothing: no black screen, no analytics event, and
			// onFinished is not invoked.
			if(BaseDataManager.Instance.persistentObject.isShowingAds)
			{
				if (hasInterstitial())
				{	
					foreach(GameObject child in adProviderObjects)
					{	
						if(child.GetComponent<AdProviderInterface>().hasInterstitial())
						{
							if(blackScreen) 
								Utils.setVisible(blackScreen, true);

							AnalyticsManager.Instance.SendEventHit("AdStarted_Interstitial", new Dictionary<string, object>{
								{"Placement", adPlacement},
								{"AdProvider", child.GetComponent<AdProviderInterface>().ToString()}
							});
							
							GameObject providerObject = child;
							child.GetComponent<AdProviderInterface>().showInterstitial(()=>{//OnClicked
									AnalyticsManager.Instance.SendEventHit("AdClick_Interstitial", new Dictionary<string, object>{
									{"Placement", adPlacement},
									{"AdProvider", providerObject.GetComponent<AdProviderInterface>().ToString()}
								});
							}, ()=>{//onFinished
								if(onFinished!=null)
									onFinished();

								// The black screen stays up for 0.8 s of unscaled time after
								// onFinished runs, so the delay still elapses while game time is
								// paused.
								UnScaledTime.Instance.setDelay(0.8f, ()=>{
									if(blackScreen) 
										blackScreen.SetActive(false);
								});
							});
							break;
						}
					}
				} else {
					AnalyticsManager.Instance.SendEventHit("AdEmpty_Interstitial", new Dictionary<string, object>{
						{"Placement", adPlacement}
					});
				}
			}
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Frequency-capped entry point. With a cap of 3, the first two calls only raise the counter to
    /// 1 and 2, and the third reaches 3, resets it to 0 and shows an ad. A cap of 0 or 1 shows on
    /// every call. An index outside adIndexMax throws, and this overload has no try/catch.
    /// </summary>
    public void showInterstitial(int index, string adPlacement, Action onFinished = null)
    {
		if(BaseDataManager.Instance.persistentObject.isShowingAds)
		{
			adIndexNumber[index]++;

			if(adIndexNumber[index] >= adIndexMax[index])
			{
				adIndexNumber[index] = 0;
				showInterstitial(adPlacement, onFinished);
			}
		}
    }

    public bool hasVideo(string adPlacement="")
    {
    	foreach(GameObject child in adProviderObjects)
    	{	
    		if (child.GetComponent<AdProviderInterface>().hasVideo(adPlacement)) return true;
    	}
		return false;
    }
    
	/// <summary>
	/// onFinished is invoked without a null check once a video completes, so callers must pass an
	/// action.
	/// </summary>
	public void showVideoAds(Action onFinished, string adPlacement)
    {
        try
        {
			foreach(GameObject child in adProviderObjects)
        		print("Video Ad: "+child.GetComponent<AdProviderInterface>() + " has add: "+child.GetComponent<AdProviderInterface>().hasVideo(adPlacement));

			if (hasVideo(adPlacement)) 
			{	
				// Unlike interstitials, the black screen is raised before a provider is chosen,
				// once any provider reports a video for this placement.
				if(blackScreen) 
					Utils.setVisible(blackScreen, true);

				foreach(GameObject child in adProviderObjects)
				{	
					if(child.GetComponent<AdProviderInterface>().hasVideo(adPlacement))
					{
						print(" ### Show video " + child.GetComponent<AdProviderInterface>());
						print(" ### Yes I am really HERE!!!! ");

						AnalyticsManager.Instance.SendEventHit("AdStarted_Video", new Dictionary<string, object>{
							{"Placement", adPlacement},
							{"AdProvider", child.GetComponent<AdProviderInterface>().ToString()}
						});
						
						GameObject providerObject = child;
						child.GetComponent<AdProviderInterface>().showVideo(adPlacement, () => {
							AnalyticsManager.Instance.SendEventHit("AdComplete_Video", new Dictionary<string, object>{
								{"Placement", adPlacement},
								{"AdProvider", providerObject.GetComponent<AdProviderInterface>().ToString()}
							});

							onFinished();
							if(blackScreen) 
								blackScreen.SetActive(false);
						});
						break;
					}
				}
			} else {
				AnalyticsManager.Instance.SendEventHit("AdEmpty_Video", new Dictionary<string, object>{
					{"Placement", adPlacement}
				});
			}
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
