using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RaceTests
{
    [Fact]
    public void LevelSelectShowsPacksAndLevelsAndAVideoUnlocksALockedLevel()
    {
        using var game = new GameSession();
        var levels = game.Run(GameSession.toLevels);
        // On the pack list, pack 2 starts locked.
        Assert.Contains("title: 2\nlocked: LOCKED", levels = game.Run("key escape", "wait 1", "click playButton", "wait 1", "show"));
        levels = game.Run("click PackButton(Clone) 0", "wait 1", "show");
        // Only the first level of the first pack starts unlocked.
        Assert.Contains("[LevelButton(Clone)]\ntitle: 01\nlaps: 2\nopponents: 7\ndifficulty: Easy\noffObject: -", levels);
        Assert.Contains("difficulty: Easy\nlocked: LOCKED", levels);

        var levelSelect = Object.FindObjectOfType<LevelSelect>();
        // MainIndex picks the level that a video result applies to. A skipped video must leave
        // that level locked.
        levelSelect.MainIndex = 2;
        levelSelect.HandleShowResult(ShowResult.Skipped);
        Assert.False(DataManager.Instance.isLevelActive(0, 2));

        // Clicking locked level 1 plays an ad, and when the ad finishes the level is unlocked.
        Assert.Contains("Ad shown: default", game.Run("click LevelButton(Clone) 1", "wait 0.1"));
        Assert.True(DataManager.Instance.isLevelActive(0, 1));
        Assert.Contains("title: 02", game.Run("show"));
    }

    [Fact]
    public void RaceCountsDownShowsTheCarAndRespawnsAfterThreeSecondsWrongWay()
    {
        using var game = new GameSession();
        game.Run(GameSession.toLevels);
        var countdown = game.Run("click LevelButton(Clone) 0", "wait 0.5", "show", "wait 1", "show", "wait 1", "show", "wait 1", "show", "wait 1", "show");
        // The countdown ticks once per second from 4 down to the start message.
        Assert.Matches("raceCounter: 4\n(.|\n)*raceCounter: 3\n(.|\n)*raceCounter: 2\n(.|\n)*raceCounter: 1\n(.|\n)*raceCounter: Start Race!", countdown);

        var hud = game.Run("car lap 2", "car position 2", "car speed 10", "show");
        // The field is 8 cars: the level's 7 opponents plus the player.
        Assert.Contains("playerPosition: 2   8\nlaps: 2   2\nspeed: 65", hud);

        // The warning shows after 2.5 s of wrong-way driving, and the respawn comes within the
        // next second.
        Assert.Contains("wrongWay: WRONG WAY", game.Run("car wrongway 1", "wait 2.5", "show"));
        var respawn = game.Run("wait 1", "show");
        Assert.Contains("Player respawned", respawn);
        Assert.DoesNotContain("wrongWay", respawn);

        // Escape opens the pause panel, and a second escape closes it again.
        Assert.Contains("[abandon]", game.Run("key escape", "wait 0.5", "show"));
        Assert.Contains("[pause]", game.Run("key escape", "wait 0.5", "show"));
        var abandoned = game.Run("click pause", "wait 0.5", "click abandon", "wait 0.5", "show");
        // Pack and level are 1-based in analytics, so index 0 of pack 0 reports as 1_1.
        Assert.Contains("Analytics event: LevelAbandon {Pack_Level=1_1, Pack=_1, Level=_1}", abandoned);
        Assert.Contains("[level]", abandoned);
    }

    [Fact]
    public void WinningGivesStarsByPositionAndOpensTheNextLevel()
    {
        using var game = new GameSession();
        game.Race(0);
        var won = game.Run("car position 2", "car lap 3", "wait 0.5", "show");
        Assert.Contains("Analytics event: LevelWin {Pack_Level=1_1, Pack=_1, Level=_1, Place=_2}", won);
        Assert.Contains("[continue]", won);
        // Second place gives 2 stars and opens the next level.
        Assert.Equal(2, DataManager.Instance.persistentObject.starsLevels[0]);
        Assert.True(DataManager.Instance.isLevelActive(0, 1));
        Assert.Equal("3000\n", game.Run("call GameHud SetReward"));
        Assert.Equal(3000, DataManager.Instance.persistentObject.diamonds);

        game.Run("car position 1", "click restart", "wait 1");
        game.Run("car position 1", "car lap 3", "wait 0.5");
        // First place on the same level raises the stars to 3.
        Assert.Equal(3, DataManager.Instance.persistentObject.starsLevels[0]);

        game.Run("call GameHud resetProgress");
        Assert.Equal(0, DataManager.Instance.persistentObject.starsLevels[0]);
    }

    [Fact]
    public void SecondPackUsesItsOwnLevelForStars()
    {
        using var game = new GameSession();
        game.Run("wait 0.1");
        // Stars are stored flat, with pack p, level l at p × levelsPerPack + l. A star on pack 1's
        // last level unlocks pack 2.
        DataManager.Instance.persistentObject.starsLevels[DataManager.levelsPerPack - 1] = 1;
        game.Run(GameSession.toGarage);
        game.Run("click playButton", "wait 1", "click PackButton(Clone) 1", "wait 1", "click LevelButton(Clone) 0", "wait 5");
        var won = game.Run("car position 2", "car lap 3", "wait 0.5");
        Assert.Contains("Analytics event: LevelWin {Pack_Level=2_1, Pack=_2, Level=_1, Place=_2}", won);
        // Index levelsPerPack is the first level of pack 2.
        Assert.Equal(2, DataManager.Instance.persistentObject.starsLevels[DataManager.levelsPerPack]);
    }

    [Fact]
    public void RestartMenuAndReloadButtonsSetUpTheRightScreen()
    {
        using var game = new GameSession();
        game.Race(0);
        var restarted = game.Run("car lap 2", "key escape", "wait 0.5", "click restart", "wait 1", "show");
        // Restarting resets the lap counter to 1 and restarts the countdown.
        Assert.Contains("laps: 1   2", restarted);
        Assert.Contains("raceCounter: 3", restarted);

        game.Run("wait 4", "car position 1", "car lap 3", "wait 0.5");
        Assert.Contains("title: RACING", game.Run("click menu", "wait 1", "show"));

        game.Run("click play", "wait 1", "click playButton", "wait 1", "click PackButton(Clone) 0", "wait 1", "click LevelButton(Clone) 1", "wait 5");
        Assert.Contains("LevelWin {Pack_Level=1_2", game.Run("car lap 3", "wait 0.5"));
        Assert.Contains("[freeMoney]", game.Run("click continue", "wait 1", "show"));
        // Continuing after a win makes the garage the default screen.
        Assert.Equal(ScreenName.Garage, DataManager.Instance.defaultScreen);

        game.Run("click playButton", "wait 1", "click PackButton(Clone) 0", "wait 1", "click LevelButton(Clone) 0", "wait 5");
        Assert.Contains("[freeMoney]", game.Run("click pause", "wait 0.5", "click garage", "wait 1", "show"));
        game.Run("click playButton", "wait 1", "click PackButton(Clone) 0", "wait 1", "click LevelButton(Clone) 0", "wait 5", "car lap 3", "wait 0.5");
        Assert.Contains("[freeMoney]", game.Run("click level", "wait 1", "show"));
    }

    [Fact]
    public void FailPanelShowsItsTitleAndTheAdsButtonFollowsVideos()
    {
        using var game = new GameSession();
        game.Race(0);
        var failed = game.Run("call GameHud setContinueFailPanel 1", "show");
        Assert.Contains("titleLabel: Time over", failed);
        Assert.Contains("[adsButton]", game.Run("show"));
        Advertisement.Initialize(null);
        // Once Advertisement is initialised with null, the fail panel drops its ads button.
        Assert.DoesNotContain("[adsButton]", game.Run("wait 0.1", "show"));
    }

    [Fact]
    public void MoreAppsOpensTheDeveloperPage()
    {
        using var game = new GameSession();
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=ExampleDeveloper", game.Run("wait 3", "click moreApps"));
        // The moreApps link depends on Application.platform.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("OpenURL: https://itunes.apple.com/ca/developer/example-developer/id000000000", game.Run("click moreApps"));
    }
}
