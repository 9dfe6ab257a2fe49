/*
 * Each test drives a GameSession with text commands such as "wait" and "call", then checks the
 * settings read from the data worksheets: the loaded flag, ad index limits, store and item values,
 * localized text for the system language, and analytics output. Every session is disposed by a
 * using, so no test depends on another's state.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SheetsLoadThenReleaseWaitingCallersAndReload()
    {
        using var game = new GameSession();
        // Advances the session a tenth of a second so the worksheet loading has finished before
        // the assertions run.
        game.Run("wait 0.1");
        var localData = LocalDataManager.Instance;
        Assert.True(localData.isDataLoaded);
        Assert.Equal(new[] { 2, 3 }, GlobalAdManager.Instance.adIndexMax);
        Assert.Equal(4, localData.localData.storeSettings.diamondPacks.Length);
        Assert.Equal(20000, localData.localData.localItemsSettings.carSkinsPrices[1].priceDiamonds);
        Assert.Single(localData.localData.crossPromotion.thumbs);

        bool reloaded = false;
        // The callback only sets a flag, so the later assertion shows that a reload after loading
        // still runs the caller's callback.
        localData.mUpdate(() => reloaded = true);
        game.Run("wait 0.1");
        Assert.True(reloaded);
        Assert.Equal(500, localData.localData.storeSettings.videoAdsRewardDiamonds);
    }

    [Fact]
    public void WrongPasswordKeepsDefaultsAndStillReleasesCallers()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // Copies every data file into a temporary folder with "custom-pass" replaced, so the
        // service built on that folder rejects the sheet requests with 403.
        foreach (var file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "data")))
            File.WriteAllText(Path.Combine(folder, Path.GetFileName(file)), File.ReadAllText(file).Replace("custom-pass", "changed"));
        using var game = new GameSession(GameSession.StartService(folder));

        var output = game.Run("wait 0.1", "call LocalDataManager localizedText garage");
        // Even with that sheet failing, loading counts as done, the ad limits stay at 0 and 0, the
        // diamond pack list stays empty, and text lookups still answer.
        Assert.Contains("Warning: Worksheet 0 (GeneralSettings) not loaded: 403", output);
        Assert.True(LocalDataManager.Instance.isDataLoaded);
        Assert.Equal(new[] { 0, 0 }, GlobalAdManager.Instance.adIndexMax);
        Assert.Empty(LocalDataManager.Instance.localData.storeSettings.diamondPacks);
        Assert.EndsWith("Garage\n", output);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void TextIsInThePlayersLanguage()
    {
        using (var game = new GameSession())
        {
            game.Run("wait 0.1");
            Assert.Equal("PLAY\n", game.Run("call LocalDataManager localizedText play"));
            Assert.Contains("Language Key not found!", game.Run("call LocalDataManager localizedText missing"));
        }

        // The language must be set before the session is created, since the language code is
        // already "ES" before any wait. The finally block restores English for the other tests.
        Application.systemLanguage = SystemLanguage.Spanish;
        try
        {
            using var game = new GameSession();
            Assert.Equal("ES", DataManager.Instance.persistentObject.currentLanguage);
            game.Run("wait 0.1");
            Assert.Equal("JUGAR\nGARAJE\n", game.Run("call LocalDataManager localizedText play", "call LocalDataManager localizedText garage true"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    [Fact]
    public void EventsReachTheAnalyticsService()
    {
        using var game = new GameSession();
        // Three seconds is enough to reach the title screen, whose screen event appears in the
        // same output as the two direct calls.
        var output = game.Run("wait 3", "call AnalyticsManager levelEvent LevelStart", "call AnalyticsManager Transaction diamonds_pack_0 0.99 USD");
        Assert.Contains("Analytics screen: Screen_Titlescreen {Screen=Titlescreen}", output);
        Assert.Contains("Analytics event: LevelStart {Pack_Level=1_1, Pack=_1, Level=_1}", output);
        Assert.Contains("Analytics transaction: diamonds_pack_0 {Amount=0.99, Currency=USD}", output);
    }
}
