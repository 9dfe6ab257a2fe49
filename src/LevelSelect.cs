/*
 * Drives the pack and level picker. When enabled, it shows the pack grid and, in the callback
 * given to getLocalData, fills every pack and level button with its active state and stars.
 * Clicking an active pack writes it into DataManager, tweens the packs out and the levels in, and
 * rebuilds the level buttons for that pack. Clicking an active level sets
 * DataManager.currentLevel, switches to the Game screen and starts that level. Clicking a locked
 * level shows a video ad if one is available. MainIndex carries the clicked level to
 * HandleShowResult, which unlocks it only when the ad finished.
 */
using UnityEngine;
using SA.Common.Pattern;
using SA.Analytics.Google;
using SA.iOS.PushNotifications;
using UnityEngine.Advertisements;

public class LevelSelect : MonoBehaviour
{
    public GameObject packsObject;
    public GameObject levelsObject;

    public UIDynamicTable packsTable;
    public UIDynamicTable levelsTable;

    public int     MainIndex;
    public int     MainCurrentPack;

    /// <summary>
    /// Proxies DataManager's field, so the selected pack lives in DataManager rather than in this
    /// component.
    /// </summary>
    int currentPack
    {
        get { return DataManager.Instance.currentPack; }
        set { DataManager.Instance.currentPack = value; }
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        Utils.setVisible(packsObject, true);
        levelsObject.SetActive(false);

        CustomUnitySingletonPersistent<LocalDataManager>.Instance.getLocalData(
            () =>
            {
                for (int i = 0; i < packsTable.elementsList.Count; i++)
                {
                    packsTable.elementsList[i].GetComponent<PackButton>().setButton(i, DataManager.Instance.isPackActive(i), clickPack);
                }

                for (int i = 0; i < levelsTable.elementsList.Count; i++)
                {
                    // Star ratings are looked up through getLevelNormal(i), not i. Here
                    // currentPack is whatever DataManager already holds, so this table reflects
                    // the last selected pack until a pack is clicked.
                    levelsTable.elementsList[i].GetComponent<LevelButton>().setButton(i, DataManager.Instance.isLevelActive(currentPack, i), DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(i)], clickLevel);
                }
            }
          );
    }

    public void clickPack(int index)
    {
        if (DataManager.Instance.isPackActive(index))
        {
            // The pack is written before the tween starts, so the level buttons rebuilt in the
            // tween callback read the new pack.
            currentPack = index;
            MainCurrentPack = currentPack;

            Utils.playTween(packsObject, false, 0.1f, (a) =>
            {
                packsObject.SetActive(false);
                Utils.playTween(levelsObject, true);

                for (int i = 0; i < levelsTable.elementsList.Count; i++)
                {
                    levelsTable.elementsList[i].GetComponent<LevelButton>().setButton(i, DataManager.Instance.isLevelActive(currentPack, i), DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(i)], clickLevel);
                }
            });
        }
    }

    public void clickLevel(int index)
    {
        // Stored even for locked levels, because HandleShowResult reads it after the ad closes to
        // know which level to unlock.
        MainIndex = index;

        if (DataManager.Instance.isLevelActive(currentPack, index))
        {
            DataManager.Instance.currentLevel = index;
            CustomUnitySingleton<UserInterface>.Instance.changeScreen(ScreenName.Game, null, () =>
            {
                // Runs in the callback passed to changeScreen, and the race is started on the
                // statistics entry indexed by the same currentLevel.
                CustomUnitySingleton<LevelContainer>.Instance.setActiveLevel(DataManager.Instance.currentLevel, DataManager.Instance.currentTrack);
                CustomUnitySingleton<GameHud>.Instance.gameObject.SetActive(true);

                CustomUnitySingleton<GameHud>.Instance.statistics[DataManager.Instance.currentLevel].StartTheRace();
            });
        }
        else
        {
            // With no video available, clicking a locked level does nothing.
            if (PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo(string.Empty))
            {
                string placement = null;
                if (string.IsNullOrEmpty(placement))
                {
                    placement = null;
                }

                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(placement, options);
            }
        }
    }

    public void HandleShowResult(ShowResult result)
    {
        // Skipped or failed ads return here, so only a finished ad unlocks anything.
        if (result != ShowResult.Finished)
        {
            return;
        }

        DataManager.Instance.unlockLevel(currentPack, MainIndex);
        // Only the clicked level's button is refreshed, not the whole table.
        levelsTable.elementsList[MainIndex].GetComponent<LevelButton>().updateButton(MainIndex, DataManager.Instance.isLevelActive(currentPack, MainIndex), DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(MainIndex)]);

        print("Good thing is that I am here!");
    }

    private IRDSLevelLoadVariables loadedSettings
    {
        get
        {
            return CustomUnitySingleton<IRDSLevelLoadVariables>.Instance;
        }
    }
}
