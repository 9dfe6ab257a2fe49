/// <summary>
/// Persistent singleton whose CustomStart runs once the remote settings (LocalDataManager) have
/// loaded.
/// </summary>
public class PersistentLocalSingleton<T> : CustomUnitySingletonPersistent<T> where T : UnityEngine.MonoBehaviour
{
    protected override void Start()
    {
        LocalDataManager.Instance.getLocalData(CustomStart);
    }

    protected virtual void CustomStart()
    {
    }
}
