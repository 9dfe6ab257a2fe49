using Xunit;

public class GarageTests
{
    [Fact]
    public void BuysWithEnoughDiamondsElseOpensTheStoreAndUpgrades()
    {
        using var game = new GameSession();
        game.Run(GameSession.toGarage);
        // Car 1 costs 20000 diamonds and cannot be played until it is bought.
        var car1 = game.Run("click rightButton", "wait 1", "show");
        Assert.Contains("buyLabel: 20000", car1);
        Assert.DoesNotContain("[playButton]", car1);

        // With too few diamonds, buying opens the store instead of buying the car.
        Assert.Contains("removeAdsLabel", game.Run("click buyButton", "wait 1", "show"));
        Assert.False(DataManager.Instance.persistentObject.boughtCars[1]);

        var bought = game.Run("key escape", "wait 1", "click freeMoney", "click buyButton", "wait 1", "show");
        Assert.Contains("[playButton]", bought);
        Assert.True(DataManager.Instance.persistentObject.boughtCars[1]);
        // freeMoney gives 5000000 diamonds, so 5000000 − 20000 = 4980000.
        Assert.Equal(4980000, DataManager.Instance.persistentObject.diamonds);

        Assert.Contains("upgradeLabel: 10000", game.Run("click upButton", "wait 1", "show"));
        game.Run("click buyUpgrade", "wait 1");
        Assert.Equal(1, DataManager.Instance.persistentObject.globalUpgradeLevel[1]);
        // An upgrade costs 10000, so 4980000 − 10000 = 4970000.
        Assert.Equal(4970000, DataManager.Instance.persistentObject.diamonds);
        // Car 1 at upgrade 1 reads carsPerformance[3]: 31 / 55.
        Assert.Equal(31f / 55f, Garage.Instance.speedFill.transform.localScale.x, 3);

        game.Run("click downButton", "wait 1");
        // Lowering the upgrade moves currentUpgrade back to 0.
        Assert.Equal(0, DataManager.Instance.persistentObject.currentUpgrade);
        // Car 2 at upgrade 0 reads carsPerformance[4]: 33 / 55.
        game.Run("click rightButton", "wait 1");
        Assert.Equal(33f / 55f, Garage.Instance.speedFill.transform.localScale.x, 3);
    }

    [Fact]
    public void ShowsOfferedAndLockedCarsAndOpensLevelSelect()
    {
        using var game = new GameSession();
        game.Run(GameSession.toGarage);
        // Three right clicks reach car 3, which is shown as an offer with no buy button.
        var offered = game.Run("click rightButton", "click rightButton", "click rightButton", "wait 1", "show");
        Assert.Contains("interstitialPanel: SPECIAL OFFER", offered);
        Assert.DoesNotContain("[buyButton]", offered);
        // Car 4 is offered only once car 3 is bought.
        var locked = game.Run("click rightButton", "wait 1", "show");
        Assert.Contains("lockedCarPanel: LOCKED", locked);
        Assert.DoesNotContain("interstitialPanel", locked);
        // Car 6, past the offered cars, is locked too.
        Assert.Contains("lockedCarPanel: LOCKED", game.Run("click rightButton", "click rightButton", "wait 1", "show"));

        // Six left clicks from car 6 go back to car 0, which is owned, so play opens level select.
        var levels = game.Run("click leftButton", "click leftButton", "click leftButton", "click leftButton", "click leftButton", "click leftButton",
            "wait 1", "click playButton", "wait 1", "show");
        Assert.Contains("[PackButton(Clone)]", levels);
        Assert.Contains("[freeMoney]", game.Run("key escape", "wait 1", "show"));
    }
}
