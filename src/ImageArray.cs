using UnityEngine;

/// <summary>
/// Shows one of its child images.
/// </summary>
public class ImageArray : MonoBehaviour
{
    private int _index;

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActive(i == value);
        }
    }
}
