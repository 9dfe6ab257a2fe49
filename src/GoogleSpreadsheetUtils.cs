using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads worksheets from the spreadsheet service, which answers a worksheet as a JSON array of rows,
/// and parses them into LocalDataObject.
/// </summary>
public static class GoogleSpreadsheetUtils
{
    /// <summary>
    /// The spreadsheet service's address, a setting given at start.
    /// </summary>
    public static string serviceAddress;

    public class GetDataResult
    {
        public bool status;
        public string responseString;
    }

    private class Loading
    {
        public int pending;
        public bool status = true;
        public Action<GetDataResult> onEnd;
    }

    private static readonly Dictionary<MonoBehaviour, Loading> loadings = new Dictionary<MonoBehaviour, Loading>();

    /// <summary>
    /// Fetches one worksheet on the owner's coroutine; callback parses it. A failed request or a bad
    /// worksheet logs a warning and leaves the defaults.
    /// </summary>
    public static void getDataFromSpreadsheet(MonoBehaviour owner, int id, string worksheet, string spreadsheetId, string password, Action<GetDataResult> callback)
    {
        if (!loadings.ContainsKey(owner))
            loadings[owner] = new Loading();
        loadings[owner].pending++;

        string url = serviceAddress + "/" + Uri.EscapeDataString(spreadsheetId) + "/" + Uri.EscapeDataString(worksheet) + "?password=" + Uri.EscapeDataString(password);
        owner.StartCoroutine(getData(owner, id, worksheet, url, callback));
    }

    private static IEnumerator getData(MonoBehaviour owner, int id, string worksheet, string url, Action<GetDataResult> callback)
    {
        WWW www = new WWW(url);
        yield return www;

        GetDataResult result = new GetDataResult { status = string.IsNullOrEmpty(www.error), responseString = www.text };
        if (result.status)
        {
            try
            {
                callback(result);
            }
            catch (Exception e)
            {
                result.status = false;
                Debug.LogWarning("Worksheet " + id + " (" + worksheet + ") not parsed: " + e.Message);
            }
        }
        else
        {
            Debug.LogWarning("Worksheet " + id + " (" + worksheet + ") not loaded: " + www.error);
        }

        Loading loading = loadings[owner];
        loading.status &= result.status;
        if (--loading.pending == 0)
        {
            loadings.Remove(owner);
            if (loading.onEnd != null)
                loading.onEnd(new GetDataResult { status = loading.status });
        }
    }

    /// <summary>
    /// Calls back once every worksheet that the owner asked for has answered, well or not.
    /// </summary>
    public static void onEndLoadData(MonoBehaviour owner, Action<GetDataResult> callback)
    {
        if (loadings.ContainsKey(owner))
            loadings[owner].onEnd = callback;
        else
            callback(new GetDataResult { status = true });
    }

    public static void parseGeneralSettings(LocalDataObject localData, string json)
    {
        populateFromKeyValues(localData, json);
    }

    public static void parseAdCodes(LocalDataObject localData, string json)
    {
        populateFromKeyValues(localData, json);
    }

    public static void parseStoreSettings(LocalDataObject.StoreSettings storeSettings, string json)
    {
        populateFromKeyValues(storeSettings, json);
    }

    public static void parseLocalPrices(ref List<LocalDataObject.ItemPrice> prices, string json)
    {
        parseArrayDataToList(ref prices, json);
    }

    /// <summary>
    /// One list item per row.
    /// </summary>
    public static void parseArrayDataToList<T>(ref List<T> list, string json)
    {
        list = JsonConvert.DeserializeObject<List<T>>(json);
    }

    /// <summary>
    /// Rows of language, key and text. A key already there is overwritten.
    /// </summary>
    public static void parseArrayDataToDictionary(Dictionary<string, Dictionary<string, string>> dictionary, string json)
    {
        foreach (JToken row in JArray.Parse(json))
        {
            string language = (string)row["language"];
            if (!dictionary.ContainsKey(language))
                dictionary[language] = new Dictionary<string, string>();
            dictionary[language][(string)row["key"]] = (string)row["text"];
        }
    }

    /// <summary>
    /// Rows of key and value set the target's fields of those names.
    /// </summary>
    private static void populateFromKeyValues(object target, string json)
    {
        JObject fields = new JObject();
        foreach (JToken row in JArray.Parse(json))
            fields[(string)row["key"]] = row["value"];
        JsonConvert.PopulateObject(fields.ToString(), target);
    }
}
