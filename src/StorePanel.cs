/*
 * Runs the diamond store panel. In the callback given to getLocalData, it sizes the button table
 * to one free-video slot plus one slot per configured diamond pack, labels each button and wires
 * its click. Slot 0 shows a video ad, and a finished ad adds videoAdsRewardDiamonds. Every other
 * slot buys diamondPacks[index - 1] through StoreManager. Each frame, Update swaps the free
 * button's icon to match video availability and hides removeAdsLabel when analyticsUserType is
 * set.
 */
using UnityEngine;
using SA.Analytics.Google;
using SA.Common.Pattern;
using UnityEngine.Advertisements;

public class StorePanel : MonoBehaviour
{
    public UIDynamicTable buttonsDiamondsTable;
    public GameObject removeAdsLabel;

    /// <summary>
    /// Fallback prices indexed by a pack's skuIndex, used when the store returns no product or an
    /// empty ActualPrice; skuIndex must stay within 0–7.
    /// </summary>
    public static readonly float[] priceValues = new float[] { 0.99f, 4.99f, 9.99f, 24.99f,
		24.99f,24.99f,24.99f,24.99f };

    // Use this for initialization
    void Start()
    {
        CustomUnitySingletonPersistent<LocalDataManager>.Instance.getLocalData(initialize);
    }

    private void initialize()
    {
        // The +1 reserves element 0 for the free video. For example, 3 packs give 4 buttons, and
        // buttons 1–3 map to diamondPacks[0–2].
        buttonsDiamondsTable.number = CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.diamondPacks.Length + 1;
        buttonsDiamondsTable.refresh();

        for (int i = 0; i < buttonsDiamondsTable.elementsList.Count; i++)
        {
            if (i == 0)
            {
                //free
                buttonsDiamondsTable.elementsList[0].GetComponent<ItemButtonStore>().setButton(CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.videoAdsRewardDiamonds +
                  "x", "FREE", 0);
            }
            else
            {
                UM_InAppProduct product = SA_Singleton<UM_InAppPurchaseManager>.Instance.GetProductById(CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.diamondsPacksName(i - 1));
                // For example, with no product and skuIndex 1, the label becomes "4.99 $".
                string currency = product != null && !string.IsNullOrEmpty(product.ActualPrice) ? product.LocalizedPrice : priceValues[CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.diamondPacks[i - 1].skuIndex] + " $";

                buttonsDiamondsTable.elementsList[i].GetComponent<ItemButtonStore>().setButton(CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.diamondPacks[i - 1].value + "x",
                 currency, i);
            }

            // Copies i so each listener captures its own value; a lambda capturing the for-loop
            // variable would see its final value.
            int index = i;
            buttonsDiamondsTable.elementsList[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                clickDiamondButton(index);
            });
        }

    }

    void Update()
    {
        // Runs every frame: icon index 1 when a video is available, 0 otherwise.
        buttonsDiamondsTable.elementsList[0].GetComponent<ItemButtonStore>().icon.index = PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo(string.Empty) ? 1 : 0;

        if (DataManager.Instance.persistentObject.analyticsUserType)
        {
            // Only ever hidden here, never shown again by this code.
            removeAdsLabel.SetActive(false);
        }
    }

    public void clickDiamondButton(int index)
    {
        if (index == 0)
        {
            string placement = null;
            if (string.IsNullOrEmpty(placement))
            {
                placement = null;
            }

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placement, options);
        }
        else
        {
            // Maps the button index back to its pack and passes that pack's diamond value.
            PersistentLocalSingleton<StoreManager>.Instance.buyDiamondPack(index - 1, CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.diamondPacks[index - 1].value);
        }
    }

    public void HandleShowResult(ShowResult result)
    {
        if (result != ShowResult.Finished)
        {
            return;
        }

        // Reached only for a finished ad, so skipped views give no diamonds.
        DataManager.Instance.persistentObject.diamonds += CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.storeSettings.videoAdsRewardDiamonds;

        print("Good thing is that I am here!");
    }

    public void resetTransactions()
    {
        // Asks the purchase manager to restore earlier purchases.
        SA_Singleton<UM_InAppPurchaseManager>.Instance.RestorePurchases();
    }
}
