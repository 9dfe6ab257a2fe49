using UnityEngine;

/// <summary>
/// A toggle's look: onObject when the value is true, offObject otherwise.
/// </summary>
public class CustomToggleElements : MonoBehaviour
{
    public GameObject onObject, offObject;

    public bool value
    {
        get
        {
            return onObject.activeSelf;
        }
        set
        {
            onObject.SetActive(value);
            offObject.SetActive(!value);
        }
    }
}
