using UnityEngine;

/// <summary>
/// Singleton that survives scene loads. The first copy stays; a copy that a later scene brings
/// removes itself in Awake.
/// </summary>
public class CustomUnitySingletonPersistent<T> : CustomUnitySingleton<T> where T : MonoBehaviour
{
    public static bool hasInstance
    {
        get
        {
            return Instance != null;
        }
    }

    private void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        CustomAwake();
    }

    protected virtual void CustomAwake()
    {
    }

    protected virtual void Start()
    {
    }
}
