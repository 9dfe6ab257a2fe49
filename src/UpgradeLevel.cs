using UnityEngine;

/// <summary>
/// A garage car's upgrade levels, level 0 first.
/// </summary>
public class UpgradeLevel : MonoBehaviour
{
    public GameObject[] upgradeLevels;
}
