using System;

/// <summary>
/// The game's data manager: progress rules over PersistentObjectData, and the pack, level and screen
/// of the current session.
/// </summary>
public class DataManager : BaseDataManager
{
    public const int packsNumber = 3;
    public const int levelsPerPack = 5;

    public int currentPack;

    /// <summary>
    /// The level in its pack.
    /// </summary>
    public int currentLevel;

    /// <summary>
    /// The screen GameScene opens on.
    /// </summary>
    public ScreenName defaultScreen;

    public new static DataManager Instance
    {
        get
        {
            return (DataManager)BaseDataManager.Instance;
        }
    }

    public new PersistentObjectData persistentObject
    {
        get
        {
            return (PersistentObjectData)base.persistentObject;
        }
    }

    public int currentLevelNormal
    {
        get
        {
            return getLevelNormal(currentLevel);
        }
    }

    /// <summary>
    /// Every pack runs on the same tracks, one per level index.
    /// </summary>
    public int currentTrack
    {
        get
        {
            return currentLevel;
        }
    }

    /// <summary>
    /// The index over all packs of a level of the current pack.
    /// </summary>
    public int getLevelNormal(int level)
    {
        return getLevelNormal(currentPack, level);
    }

    private int getLevelNormal(int pack, int level)
    {
        return pack * levelsPerPack + level;
    }

    /// <summary>
    /// Pack 0 is open; a later pack opens once the last level of the one before has stars.
    /// </summary>
    public bool isPackActive(int pack)
    {
        return pack == 0 || persistentObject.starsLevels[getLevelNormal(pack - 1, levelsPerPack - 1)] > 0;
    }

    /// <summary>
    /// Open: the first level of an open pack, a level after one won with stars, or a level unlocked
    /// by a video.
    /// </summary>
    public bool isLevelActive(int pack, int level)
    {
        int levelNormal = getLevelNormal(pack, level);
        return (level == 0 && isPackActive(pack)) || (level > 0 && persistentObject.starsLevels[levelNormal - 1] > 0) || persistentObject.unlockedLevels[levelNormal];
    }

    public void unlockLevel(int pack, int level)
    {
        persistentObject.unlockedLevels[getLevelNormal(pack, level)] = true;
    }

    /// <summary>
    /// Keeps the best stars of the current level.
    /// </summary>
    public void levelComplete(int stars)
    {
        persistentObject.starsLevels[currentLevelNormal] = Math.Max(persistentObject.starsLevels[currentLevelNormal], stars);
    }

    /// <summary>
    /// Clears the stars and the video unlocks; cars and diamonds stay.
    /// </summary>
    public void resetProgress()
    {
        Array.Clear(persistentObject.starsLevels, 0, persistentObject.starsLevels.Length);
        Array.Clear(persistentObject.unlockedLevels, 0, persistentObject.unlockedLevels.Length);
    }

    public void buyNewCar(int car)
    {
        persistentObject.boughtCars[car] = true;
    }

    public void upgradeCar(int car, int upgrade)
    {
        persistentObject.globalUpgradeLevel[car] = upgrade;
    }
}
