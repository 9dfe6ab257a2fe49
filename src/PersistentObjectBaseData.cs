/// <summary>
/// The saved profile's fields that BaseDataManager reads. Serialized to JSON by BaseDataManager.
/// </summary>
public class PersistentObjectBaseData
{
    /// <summary>
    /// The device that made the profile: with lockToDevice, BaseDataManager throws away a loaded
    /// profile made on another device.
    /// </summary>
    public string deviceUniqueIdentifier = string.Empty;

    public int sessionNumber;

    /// <summary>
    /// True once the player has bought something (a spender).
    /// </summary>
    public bool analyticsUserType;

    public bool isShowingAds;

    /// <summary>
    /// First-run values, for a profile with nothing stored.
    /// </summary>
    public virtual void initialize()
    {
        deviceUniqueIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        isShowingAds = true;
    }
}
