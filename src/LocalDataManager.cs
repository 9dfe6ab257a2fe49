/*
 * Loads game configuration, ad codes, store settings, prices, crosspromotion thumbs and
 * localization strings from spreadsheet worksheets into one LocalDataObject. Start triggers the
 * load, and the handler registered with onEndLoadData marks the data as loaded and runs any
 * actions queued by getLocalData. mUpdate repeats the fetch on demand and then calls a
 * caller-supplied action. Localized text lookups read the resulting nested dictionary, keyed first
 * by the current language and then by text key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class LocalDataManager : CustomUnitySingletonPersistent<LocalDataManager>
{
    /// <summary>
    /// The global spreadsheet supplies the crosspromotion and shared localization worksheets, and
    /// the custom one supplies the rest plus a second localization worksheet.
    /// </summary>
    public string globalSpreadsheetId            = "YOUR_GLOBAL_SPREADSHEET_ID";
    public string globalSpreadsheetPass          = "YOUR_GLOBAL_SPREADSHEET_PASSWORD";

	public string customSpreadsheetId            = "YOUR_CUSTOM_SPREADSHEET_ID";
	public string customSpreadsheetPass          = "YOUR_CUSTOM_SPREADSHEET_PASSWORD";

    private const string settingsGeneralWorksheetName  = "GeneralSettings";
    private const string adCodesWorksheetName          = "AdCodes";
    private const string storeSettingsWorksheetName    = "StoreSettings";
    private const string localPricesWorksheetName      = "LocalPrices";
    private const string crossPromotionWorksheetName   = "CrossPromotion";
    private const string localizationWorksheetName     = "Localization";
    

    public string companyName;
    public string appName;
    public string appNameTitle;
    public string bundleId;
    public string bundleVersion;
    public int bundleVersionCode;
    public string shortAppName;
    public string shortBundleIdentifier;
    public string bundleCompanyName;

    public List<string> localDataStrings;
    public LocalDataObject localData;

    internal bool isDataLoaded = false;
    internal Action endLoadedAction;

    public SystemLanguage language
    {
        get
        {
            return Application.systemLanguage;
        }
    }

    public string languageISOString
    {
        get
        {
            return LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
        }
    }

    /// <summary>
    /// Callers are served either immediately, if loading has finished, or later from the Start
    /// completion handler. Multiple waiting callers are chained on the endLoadedAction delegate and
    /// run in the order they registered.
    /// </summary>
    public void getLocalData(Action endLoad)
    {
        if (isDataLoaded)
            endLoad();
        else
            endLoadedAction += endLoad;
    }

    protected override void Start()
    {
        getData();

        GoogleSpreadsheetUtils.onEndLoadData(this, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            print(result.status);
            isDataLoaded = true;
            if (endLoadedAction != null)
                endLoadedAction();
            // Clearing the delegate after invoking it prevents queued actions from running again.
            endLoadedAction = null;
        });
    }

    /// <summary>
    /// Unlike Start, this does not touch isDataLoaded or endLoadedAction, so only applyPrefab is
    /// notified when the refetch completes.
    /// </summary>
    public void mUpdate(Action applyPrefab)
    {
        print("Update ...");
        localDataStrings.Clear();

        getData();
        GoogleSpreadsheetUtils.onEndLoadData(this, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            print(result.status);
            applyPrefab();
        });
    }


    private void getData()
    {
        var callbackCount = 0;

        // localData is replaced before any request is issued. The parse callbacks read the field
        // when they run, so they fill the new object rather than the old one.
        localData = new LocalDataObject();

        // callbackCount++ passes the value before incrementing, so the seven requests get indices
        // 0 through 6 in the order written.
        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, settingsGeneralWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseGeneralSettings(localData, result.responseString);
        });

        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, adCodesWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseAdCodes(localData, result.responseString);
        });

        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, storeSettingsWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseStoreSettings(localData.storeSettings, result.responseString);
        });

        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, localPricesWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseLocalPrices(ref localData.localItemsSettings.carSkinsPrices, result.responseString);
        });

        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, crossPromotionWorksheetName, globalSpreadsheetId, globalSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseArrayDataToList(ref localData.crossPromotion.thumbs, result.responseString);
        });

        // Both localization worksheets, global first and then custom, are parsed into the same
        // localizationStrings dictionary.
        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, localizationWorksheetName, globalSpreadsheetId, globalSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseArrayDataToDictionary(localData.localizationStrings, result.responseString);
        });

        GoogleSpreadsheetUtils.getDataFromSpreadsheet(this, callbackCount++, localizationWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) =>
        {
            GoogleSpreadsheetUtils.parseArrayDataToDictionary(localData.localizationStrings, result.responseString);
        });
    }

    /// <summary>
    /// A missing key logs a warning and returns an empty string, or its uppercase form, so callers
    /// never receive null.
    /// </summary>
    public string localizedText(string key, bool uppercase = false)
    {
        string textValue = String.Empty;

        if(hasLocalizedText(key))
            textValue = localData.localizationStrings[DataManager.Instance.persistentObject.currentLanguage][key];
        else
            Debug.LogWarning("Language Key not found!");
        
        return uppercase ? textValue.ToUpper() : textValue; 
    }

    /// <summary>
    /// The checks short-circuit from left to right. The data manager instance must exist, then the
    /// current language must have an entry, then that language's table must contain the key.
    /// </summary>
    public bool hasLocalizedText(string key)
    {
        return CustomUnitySingletonPersistent<BaseDataManager>.hasInstance && localData.localizationStrings.ContainsKey(DataManager.Instance.persistentObject.currentLanguage) && localData.localizationStrings[DataManager.Instance.persistentObject.currentLanguage].ContainsKey(key);
    }
}
