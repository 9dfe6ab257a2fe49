using SA.Common.Pattern;

/// <summary>
/// Buys diamond packs through the store's billing.
/// </summary>
public class StoreManager : PersistentLocalSingleton<StoreManager>
{
    /// <summary>
    /// A paid purchase adds the diamonds and is reported; an unpaid one changes nothing.
    /// </summary>
    public void buyDiamondPack(int pack, int diamonds)
    {
        LocalDataObject.StoreSettings storeSettings = LocalDataManager.Instance.localData.storeSettings;
        string productId = storeSettings.diamondsPacksName(pack);
        decimal price = (decimal)StorePanel.priceValues[storeSettings.diamondPacks[pack].skuIndex];

        SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(productId, (bool paid) =>
        {
            if (!paid)
                return;

            DataManager.Instance.persistentObject.diamonds += diamonds;
            BaseDataManager.Instance.onPurchase();
            AnalyticsManager.Instance.Transaction(productId, price, "USD");
        });
    }
}
