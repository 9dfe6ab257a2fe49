/*
 * Keeps one persistent data object, stored as JSON in ObscuredPrefs under a single key. The
 * persistentObject getter builds it lazily on first access: it applies the device-lock level,
 * alteration callback and crypto key to ObscuredPrefs, then fills the object from the stored JSON
 * or initializes a fresh one. CustomAwake reads it, so loading happens at awake. The object is
 * written back when the app quits or pauses, and onPurchase flags the user as a spender once and
 * reports it to analytics.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// singleton object. responsible for managing persistent application data. (saves, settings)
/// </summary>
public class BaseDataManager : CustomUnitySingletonPersistent<BaseDataManager>
{
    public const string PERSISTENT_DATA_TAG = "persistantDataTag";

    /// <summary>
    /// The persistent object.
    /// </summary>
    private PersistentObjectBaseData _persistentObject = null;

    /// <summary>
    /// The key to encrypt the datas in PlayerPrefs
    /// </summary>
    public string encryptionKey = "YOUR_ENCRYPTION_KEY_HERE";

    public bool lockToDevice = true;

    /// <summary>
    /// Gets the persistent object.
    /// </summary>
    /// <value>The persistent object.</value>
    public PersistentObjectBaseData persistentObject
    {
        get
        {
            if (_persistentObject == null)
            {
                // These ObscuredPrefs settings are applied before HasKey and GetString, so the
                // read uses this key and lock level.
                ObscuredPrefs.lockToDevice = lockToDevice ? ObscuredPrefs.DeviceLockLevel.Strict : ObscuredPrefs.DeviceLockLevel.None;
                ObscuredPrefs.onAlterationDetected = onAlterationDetected;
                ObscuredPrefs.SetNewCryptoKey(encryptionKey);

                _persistentObject = new PersistentObjectData();

                if (ObscuredPrefs.HasKey(PERSISTENT_DATA_TAG))
                {
                    string persistent_json_string = ObscuredPrefs.GetString(PERSISTENT_DATA_TAG);
                    if (!string.IsNullOrEmpty(persistent_json_string))
                    {
                        // PopulateObject fills the existing instance, so fields missing from the
                        // JSON keep the values from new PersistentObjectData().
                        JsonConvert.PopulateObject(persistent_json_string, _persistentObject);

                        // With lockToDevice on, data saved under another device identifier is
                        // dropped and replaced by freshly initialized data.
                        if (lockToDevice && _persistentObject.deviceUniqueIdentifier != SystemInfo.deviceUniqueIdentifier)
                        {
                            _persistentObject = new PersistentObjectData();
                            _persistentObject.initialize();
                        }
                    }
                    else
                    {
                        _persistentObject.initialize();
                    }
                }
                else
                {
                    _persistentObject.initialize();
                }

            }
            return _persistentObject;
        }
    }

    protected override void CustomAwake()
    {
        // Counts sessions up to a cap: 4999 becomes 5000, after which it stays at 5000.
        if (persistentObject.sessionNumber < 5000) persistentObject.sessionNumber++;
    }

    private void onAlterationDetected()
    {
        Debug.Log("Alteration Detected !!");
        _persistentObject = new PersistentObjectData();
    }

    public void savePersistentObject()
    {
        var _persistentObject_json_string = JsonConvert.SerializeObject(_persistentObject);

        ObscuredPrefs.SetString(PERSISTENT_DATA_TAG, _persistentObject_json_string);
    }

    /// <summary>
    /// Saves the progress.
    /// </summary>
    private void saveProgress()
    {
        savePersistentObject();
    }

    /// <summary>
    /// Raises the application quit event.
    /// </summary>
    private void OnApplicationQuit()
    {
        saveProgress();
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    private void OnApplicationPause(bool paused)
    {
        // Saves only when the app goes into pause, not when it resumes.
        if (paused)
        {
            saveProgress();
        }
    }

    public void onPurchase()
    {
        // The flag is kept in persistent data, so the "Spender" event is sent only once per saved
        // data.
        if (!persistentObject.analyticsUserType)
        {
            persistentObject.analyticsUserType = true;

            AnalyticsManager.Instance.SendEventHit("Spender", new Dictionary<string, object>() {
                        { "Spender", 1 }
                         });
        }
    }
}
