/*
 * Checks the startup sequence frame by frame and that player progress survives a restart through
 * game.Start(), both after a pause and after a quit. It also checks that a saved profile edited
 * outside the game is detected and replaced by defaults.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Xunit;

public class StartAndSaveTests
{
    [Fact]
    public void SplashThenLogoThenTitle()
    {
        using var game = new GameSession();
        Assert.Contains("Bar: Loading...", game.Run("show"));
        // The "True" lines are stripped from the output before matching, so the frames must read
        // as loading bars, one wait text, then logo frames.
        var frames = game.Run("wait 1.9", "show", "show", "show", "show", "show");
        Assert.Matches("^(Bar: Loading...\n)+TextWait: Please wait\n(logo: LOGO\n)+$", frames.Replace("True\n", ""));
        Assert.Contains("title: RACING", game.Run("wait 1", "show"));
    }

    [Fact]
    public void ProgressIsSavedOnPauseAndOnQuit()
    {
        using var game = new GameSession();
        game.Run(GameSession.toGarage);
        game.Run("click freeMoney", "click rightButton", "wait 1", "click buyButton", "pause");
        game.Start();
        // Start increments sessionNumber on each run (1 for a fresh profile, then 2, then 3).
        Assert.Equal(4980000, DataManager.Instance.persistentObject.diamonds);
        Assert.True(DataManager.Instance.persistentObject.boughtCars[1]);
        Assert.Equal(2, DataManager.Instance.persistentObject.sessionNumber);

        game.Run(GameSession.toGarage);
        game.Run("click freeMoney", "quit");
        game.Start();
        // The second freeMoney raises the balance from 4,980,000 to 9,980,000, so each click adds
        // 5,000,000.
        Assert.Equal(9980000, DataManager.Instance.persistentObject.diamonds);
        Assert.Equal(3, DataManager.Instance.persistentObject.sessionNumber);
    }

    [Fact]
    public void ProfileChangedOutsideStartsFresh()
    {
        using var game = new GameSession();
        game.Run(GameSession.toGarage);
        game.Run("click freeMoney", "quit");
        var file = Path.Combine(game.dataFolder, "playerprefs.json");
        var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        var stored = prefs[BaseDataManager.PERSISTENT_DATA_TAG];
        // Swaps the first character between A and B and keeps the rest, so the stored text no
        // longer matches what the game wrote.
        prefs[BaseDataManager.PERSISTENT_DATA_TAG] = (stored[0] == 'A' ? "B" : "A") + stored.Substring(1);
        File.WriteAllText(file, JsonSerializer.Serialize(prefs));

        Assert.Contains("Alteration Detected !!", game.Start());
        Assert.Equal(0, DataManager.Instance.persistentObject.diamonds);
        Assert.Equal(1, DataManager.Instance.persistentObject.sessionNumber);
        Assert.True(DataManager.Instance.persistentObject.isShowingAds);
    }
}
