using System.Collections.Generic;

/// <summary>
/// The remote settings, filled from the worksheets by GoogleSpreadsheetUtils. A worksheet that fails
/// leaves these defaults.
/// </summary>
public class LocalDataObject
{
    // GeneralSettings: GlobalAdManager's interstitial frequency caps.
    public int showInterstitialAfterContinue;
    public int showInterstitialAfterRestart;
    public bool enableCrosspromotionInterstitial;

    // AdCodes
    public string unityAdsGameId;

    public StoreSettings storeSettings = new StoreSettings();
    public LocalItemsSettings localItemsSettings = new LocalItemsSettings();
    public CrossPromotion crossPromotion = new CrossPromotion();

    /// <summary>
    /// Text by language, then by key.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> localizationStrings = new Dictionary<string, Dictionary<string, string>>();

    public class StoreSettings
    {
        public DiamondPack[] diamondPacks = new DiamondPack[0];
        public int videoAdsRewardDiamonds;

        /// <summary>
        /// The store product id of a pack.
        /// </summary>
        public string diamondsPacksName(int pack)
        {
            return "diamonds_pack_" + diamondPacks[pack].skuIndex;
        }
    }

    public class DiamondPack
    {
        public int value;
        public int skuIndex;
    }

    public class LocalItemsSettings
    {
        /// <summary>
        /// By car index.
        /// </summary>
        public List<ItemPrice> carSkinsPrices = new List<ItemPrice>();
    }

    public class ItemPrice
    {
        public int priceDiamonds;
    }

    public class CrossPromotion
    {
        public List<Dictionary<string, string>> thumbs = new List<Dictionary<string, string>>();
    }
}
