using UnityEngine;

/// <summary>
/// Scene singleton. Instance is the scene's object of type T, active or not, found again after the
/// scene reloads.
/// </summary>
public class CustomUnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so the reloaded scene's object is found.
            if (_instance == null)
                _instance = FindObjectOfType<T>(true);
            return _instance;
        }
    }
}
