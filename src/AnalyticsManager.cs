using System.Collections.Generic;
using UnityEngine;
using SA.Analytics.Google;

/// <summary>
/// singleton object. responsible for handling analytics events
/// </summary>
public class AnalyticsManager : PersistentLocalSingleton<AnalyticsManager>
{
    /// <summary>
    /// On Start.
    /// </summary>
    protected override void Start()
    {
    }

    public void Transaction(string productId, decimal amount, string currency, string iOSreceipt = null, string AndroidSignature = null)
    {
        #if UNITY_IOS || UNITY_ANDROID
        if (Debug.isDebugBuild || Application.isEditor) { return; }
        #endif
        AnalyticsService.Send("transaction", productId, new Dictionary<string, object>() { { "Amount", amount }, { "Currency", currency } });
    }

    public void SendEventHit(string customEventName, IDictionary<string, object> eventData)
    {
	    #if UNITY_IOS || UNITY_ANDROID
        if (Debug.isDebugBuild || Application.isEditor) { return; }
        #endif
        AnalyticsService.Send("event", customEventName, eventData);
    }

    public void changeScreen(string customEventName, IDictionary<string, object> eventData)
    {
        #if UNITY_IOS || UNITY_ANDROID
        if (Debug.isDebugBuild || Application.isEditor) { return; }
        #endif
        AnalyticsService.Send("screen", customEventName, eventData);
    }

    public void levelEvent(string customEventName, int place = -1)
    {
        #if !UNITY_EDITOR
        int pack = DataManager.Instance.currentPack + 1;
        int level = DataManager.Instance.currentLevel + 1;

        if (place >= 0)
        {
            IDictionary<string, object> d = new Dictionary<string, object>()
            {
                { "Pack_Level", pack + "_" + level },
                { "Pack", "_" + pack },
                { "Level", "_" + level },
                { "Place", "_" + place },
            };
            SendEventHit(customEventName, d);
        }
        else
        {
            IDictionary<string, object> d = new Dictionary<string, object>()
            {
                { "Pack_Level", pack + "_" + level },
                { "Pack", "_" + pack },
                { "Level", "_" + level },
            };
            SendEventHit(customEventName, d);
        }
        #endif
    }
}
