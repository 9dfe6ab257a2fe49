using UnityEngine;

/// <summary>
/// Base of the UI button scripts that set a button's labels.
/// </summary>
public class BaseUIButtonScript : MonoBehaviour
{
}
