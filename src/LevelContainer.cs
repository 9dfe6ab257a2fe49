using UnityEngine;

/// <summary>
/// Holds the race levels and the tracks, by level index in a pack.
/// </summary>
public class LevelContainer : CustomUnitySingleton<LevelContainer>
{
    public LevelClass[] levels;
    public GameObject[] tracks;

    internal LevelClass currentLevel;

    /// <summary>
    /// Shows this level and this track only.
    /// </summary>
    public void setActiveLevel(int level, int track)
    {
        for (int i = 0; i < levels.Length; i++)
            levels[i].gameObject.SetActive(i == level);
        for (int i = 0; i < tracks.Length; i++)
            tracks[i].SetActive(i == track);

        currentLevel = levels[level];
    }
}
