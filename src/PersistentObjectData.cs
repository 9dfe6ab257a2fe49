/// <summary>
/// The game's saved progress. Arrays, not lists: JsonConvert.PopulateObject replaces an array but
/// appends to a list that the constructor filled.
/// </summary>
public class PersistentObjectData : PersistentObjectBaseData
{
    public const int carsNumber = 10;

    public string currentLanguage;
    public int diamonds;

    /// <summary>
    /// Best stars per level, over all packs (see DataManager.getLevelNormal).
    /// </summary>
    public int[] starsLevels = new int[DataManager.packsNumber * DataManager.levelsPerPack];
    public bool[] unlockedLevels = new bool[DataManager.packsNumber * DataManager.levelsPerPack];

    public int currentCar;
    public int currentUpgrade;
    public int maxUpgrades;
    public int[] globalUpgradeLevel = new int[carsNumber];
    public bool[] boughtCars = new bool[carsNumber];
    public int lockedCars;

    public override void initialize()
    {
        base.initialize();
        currentLanguage = LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
        lockedCars = 1;
    }
}
