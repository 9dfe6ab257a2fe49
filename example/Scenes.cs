// The game's scenes, built in code as the editor would have saved them: each object is named as the
// field it fills, and the buttons that the inspector would wire call the scripts' public methods.
//   0 Splash: the persistent managers and SimpleAnimationPreloader
//   1 Logo: Preloader1
//   GameScene: the screens (title, garage, game), their panels, the cars and the levels
using System;
using System.Collections.Generic;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Two sizes combine into carsPerformance, 7 × 2 = 14 entries. opponentsNumber adds seven AI cars
/// beside the single Player car, so gameContainer holds eight cars.
/// </summary>
static class Scenes
{
    const int garageCars = 7, carUpgradeLevels = 2, opponentsNumber = 7;

    /// <summary>
    /// Builds scene 0. Each manager gets its own root object. The ad manager's blackScreen and
    /// provider object are children of its object, and blackScreen starts inactive, so show does
    /// not list it.
    /// </summary>
    public static void Splash()
    {
        Add<DataManager>("DataManager");
        var localData = Add<LocalDataManager>("LocalDataManager");
        localData.globalSpreadsheetId = "racing-global";
        localData.globalSpreadsheetPass = "global-pass";
        localData.customSpreadsheetId = "racing-custom";
        localData.customSpreadsheetPass = "custom-pass";
        localData.localDataStrings = new List<string>();
        Add<TransitionManager>("TransitionManager");
        Add<AnalyticsManager>("AnalyticsManager");
        Add<StoreManager>("StoreManager");
        var ads = Add<GlobalAdManager>("GlobalAdManager");
        ads.blackScreen = Add<Image>("blackScreen", ads.gameObject, false).gameObject;
        // The field takes GameObjects, so the array holds the provider's object rather than the
        // UnityAdsProvider component itself.
        ads.adProviderObjects = new[] { Add<UnityAdsProvider>("adProviderObjects", ads.gameObject).gameObject };

        var preloader = Add<SimpleAnimationPreloader>("SimpleAnimationPreloader");
        // Bar is active and show prints it as "Bar: Loading...". TextWait is built inactive, so
        // show skips it until something activates it.
        preloader.Bar = Label("Bar", preloader.gameObject, "Loading...").gameObject;
        preloader.TextWait = Label("TextWait", preloader.gameObject, "Please wait", false).gameObject;
    }

    /// <summary>
    /// Scene 1 holds only Preloader1 and its active logo label, which show prints as "logo: LOGO".
    /// </summary>
    public static void Logo()
    {
        var preloader = Add<Preloader1>("Preloader1");
        preloader.logo = Label("logo", preloader.gameObject, "LOGO").gameObject;
    }

    /// <summary>
    /// Builds the main scene: the manager objects first, then three inactive screens. The game HUD
    /// is built before the title buttons because play is wired to hud.garageClick, so the HUD must
    /// exist first.
    /// </summary>
    public static void GameScene()
    {
        var ui = Add<UserInterface>("UserInterface");
        ui.audioListener = Add<AudioListener>("audioListener", ui.gameObject);
        Add<UnScaledTime>("UnScaledTime");
        Add<ChartboostCustomManager>("ChartboostCustomManager");
        Add<IRDSLevelLoadVariables>("IRDSLevelLoadVariables");
        Add<IRDSPlaceCars>("IRDSPlaceCars");
        var minimap = Add<NewMinimap>("NewMinimap");
        minimap.playerMarker = Add<Image>("playerMarker", minimap.gameObject, false).gameObject;
        minimap.opponentMarker = Add<Image>("opponentMarker", minimap.gameObject, false).gameObject;

        // Both are inactive root objects shared by two scripts: Hud receives both, and Garage
        // receives garageObject.
        var garageObject = Obj("garageObject", null, false);
        var gameContainer = Obj("gameContainer", null, false);
        // The order fixes the indices: 0 title, 1 garage, 2 game. Index 2 goes to Hud, and the
        // other two are filled below.
        ui.screens = new[] { Obj("Titlescreen", null, false), Obj("Garage", null, false), Obj("Game", null, false) };
        var hud = Hud(ui.screens[2], garageObject, gameContainer);

        Label("title", ui.screens[0], "RACING");
        // play calls the same garageClick that the race panels' garage buttons use.
        Btn("play", ui.screens[0], hud.garageClick);
        // MoreApps goes on the button's own object and is wired afterwards, because Btn takes a
        // listener only as an argument and the component does not exist until Btn has made the
        // object.
        var moreApps = Btn("moreApps", ui.screens[0]).gameObject.AddComponent<MoreApps>();
        moreApps.GetComponent<Button>().onClick.AddListener(moreApps.showAppWebsite);

        // Garage sits on the garage screen object itself; its menu, panels and level select are
        // children of that screen.
        var garage = ui.screens[1].AddComponent<Garage>();
        var menu = garage.menuPanel = Obj("menuPanel", ui.screens[1]);
        // The buttons that Garage wires itself come first: Start clears the first button's listeners.
        garage.playButton = Btn("playButton", menu).gameObject;
        garage.buyButton = Btn("buyButton", menu).gameObject;
        // buyLabel and upgradeLabel are children of their buttons and start with empty text.
        garage.buyLabel = Label("buyLabel", garage.buyButton, "");
        garage.buyUpgrade = Btn("buyUpgrade", menu).gameObject;
        garage.upgradeLabel = Label("upgradeLabel", garage.buyUpgrade, "");
        garage.upButton = Btn("upButton", menu).gameObject;
        garage.downButton = Btn("downButton", menu).gameObject;
        garage.leftButton = Btn("leftButton", menu).gameObject;
        garage.rightButton = Btn("rightButton", menu).gameObject;
        // The fill Images have no Text or Button, so show does not list them.
        garage.speedFill = Add<Image>("speedFill", menu);
        garage.nosFill = Add<Image>("nosFill", menu);
        garage.handlingFill = Add<Image>("handlingFill", menu);
        // These three panels start active, so show prints them until something hides them.
        garage.lockedCarPanel = Label("lockedCarPanel", menu, "LOCKED").gameObject;
        garage.lockedCarUpgradePanel = Label("lockedCarUpgradePanel", menu, "UPGRADE LOCKED").gameObject;
        garage.interstitialPanel = Label("interstitialPanel", menu, "SPECIAL OFFER").gameObject;
        // freeMoney and store are wired here. The store lambda reads ui.storePanel when clicked,
        // so it works even though storePanel is assigned only at the end of this method.
        Btn("freeMoney", menu, garage.FreeMoney);
        Btn("store", menu, () => UserInterface.Instance.goToPanel(ui.storePanel));
        garage.garageObject = garageObject;
        garage.garageCamera = Obj("garageCamera", garageObject);
        garage.spotLight = Add<Light>("spotLight", garageObject);
        // Car0 to Car6 under garageObject, each an UpgradeLevel whose upgradeLevels array has two
        // null slots.
        garage.carsArray = Enumerable.Range(0, garageCars).Select(i =>
        {
            var car = Add<UpgradeLevel>("Car" + i, garageObject);
            car.upgradeLevels = new GameObject[carUpgradeLevels];
            return car.gameObject;
        }).ToArray();
        // carsPerformance holds one entry per car and upgrade level.
        garage.carsPerformance = Enumerable.Range(0, garageCars * carUpgradeLevels).Select(i =>
        {
            // Stats grow with i. Entry 0 has forward 25, reverse 10 and grip 2; entry 13 has 51,
            // 23 and 3.3. The objects are inactive and only carry these values.
            var car = Add<VehicleController>("CarPerformance" + i, garageObject, false);
            car.maxSpeedForward = 25f + 2f * i;
            car.maxSpeedReverse = 10f + i;
            car.defaultGroundGrip = 2f + 0.1f * i;
            return car.gameObject;
        }).ToArray();
        // Both the level select panel and the store panel are inactive children of the garage
        // screen.
        garage.panel = LevelSelectPanel(ui.screens[1]);
        ui.storePanel = StorePanel(ui.screens[1]);
    }

    /// <summary>
    /// Builds a pack table with one PackButton per pack (3) and a level table with one LevelButton
    /// per level of a pack (5). levelsObject starts inactive while packsObject is active.
    /// </summary>
    static GameObject LevelSelectPanel(GameObject screen)
    {
        var levelSelect = Add<LevelSelect>("panel", screen, false);
        levelSelect.packsObject = Obj("packsObject", levelSelect.gameObject);
        levelSelect.packsTable = Table("packsTable", levelSelect.packsObject, DataManager.packsNumber, "PackButton", element =>
        {
            element.AddComponent<Button>();
            var pack = element.AddComponent<PackButton>();
            pack.title = Label("title", element, "");
            pack.locked = Label("locked", element, "LOCKED").gameObject;
        });
        levelSelect.levelsObject = Obj("levelsObject", levelSelect.gameObject, false);
        levelSelect.levelsTable = Table("levelsTable", levelSelect.levelsObject, DataManager.levelsPerPack, "LevelButton", element =>
        {
            element.AddComponent<Button>();
            var level = element.AddComponent<LevelButton>();
            level.title = Label("title", element, "");
            level.laps = Label("laps", element, "");
            level.opponents = Label("opponents", element, "");
            level.difficulty = Label("difficulty", element, "");
            level.locked = Label("locked", element, "LOCKED").gameObject;
            // Each level button gets three star toggles, each with an onObject "*" and an
            // offObject "-". Both are active as built until CustomToggleElements.value is set.
            level.stars = Table("stars", element, 3, "star", star =>
            {
                var toggle = star.AddComponent<CustomToggleElements>();
                toggle.onObject = Label("onObject", star, "*").gameObject;
                toggle.offObject = Label("offObject", star, "-").gameObject;
            });
            level.unlockButton = Add<Image>("unlockButton", element).gameObject;
            // One image per level index, matching the tracks that every pack shares through
            // currentTrack.
            level.minimapArray = Images("minimapArray", element, DataManager.levelsPerPack);
        });
        return levelSelect.gameObject;
    }

    static GameObject StorePanel(GameObject screen)
    {
        var store = Add<StorePanel>("storePanel", screen, false);
        store.removeAdsLabel = Label("removeAdsLabel", store.gameObject, "BUY ANY PACK TO REMOVE ADS").gameObject;
        // Built with 0 copies, so only the inactive template exists until number changes.
        store.buttonsDiamondsTable = Table("buttonsDiamondsTable", store.gameObject, 0, "ItemButtonStore", element =>
        {
            element.AddComponent<Button>();
            var item = element.AddComponent<ItemButtonStore>();
            item.currencyLabel = Label("currencyLabel", element, "");
            item.localPriceLabel = Label("localPriceLabel", element, "");
            // Each store item's icon is an ImageArray of five images, all active until its index
            // is set.
            item.icon = Images("icon", element, 5);
        });
        Btn("restore", store.gameObject, store.resetTransactions);
        return store.gameObject;
    }

    /// <summary>
    /// Builds the inactive GameHud on the game screen and its panels, then the tagged cars and the
    /// levels inside gameContainer.
    /// </summary>
    static GameHud Hud(GameObject screen, GameObject garageObject, GameObject gameContainer)
    {
        var hud = Add<GameHud>("GameHud", screen, false);
        hud.garageObject = garageObject;
        hud.gameContainer = gameContainer;
        var panel = hud.hudPanel = Obj("hudPanel", hud.gameObject);
        hud.playerPosition = Label("playerPosition", panel, "");
        hud.laps = Label("laps", panel, "");
        hud.speed = Label("speed", panel, "");
        // wrongWay starts inactive, so show lists it only once it is activated.
        hud.wrongWay = Label("wrongWay", panel, "WRONG WAY", false).gameObject;
        hud.raceCounterParent = Obj("raceCounterParent", panel);
        hud.raceCounter = Label("raceCounter", hud.raceCounterParent, "");
        // The lambda reads hud.pausePanel when clicked, so it sees the panel that the next line
        // assigns.
        Btn("pause", panel, () => UserInterface.Instance.goToPanel(hud.pausePanel));
        hud.pausePanel = RacePanel("pausePanel", hud, "restart", "menu", "garage", "abandon");
        hud.completePanel = RacePanel("completePanel", hud, "continue", "restart", "menu", "garage", "level");
        hud.failPanel = RacePanel("failPanel", hud, "restart", "menu", "garage", "level");
        var hitContinue = Add<HitContinuePanel>("hitContinuePanel", hud.gameObject, false);
        hitContinue.titleLabel = Label("titleLabel", hitContinue.gameObject, "");
        hitContinue.adsButton = Btn("adsButton", hitContinue.gameObject).gameObject;
        hud.hitContinuePanel = hitContinue.gameObject;
        // An empty array rather than null, so code that loops over it runs zero times.
        hud.starsObjects = new GameObject[0];

        // Each car object is named and tagged after its role, Player or AI.
        Car("Player", gameContainer);
        for (int i = 0; i < opponentsNumber; i++) Car("AI", gameContainer);
        var levels = Add<LevelContainer>("LevelContainer", gameContainer);
        // Levels, tracks and statistics each have five entries, indexed by the level in its pack;
        // LevelClass.initialize takes statistics[currentLevel]. Levels and tracks start inactive.
        levels.levels = Enumerable.Range(0, DataManager.levelsPerPack).Select(i => Add<LevelClass>("Level" + i, levels.gameObject, false)).ToArray();
        levels.tracks = Enumerable.Range(0, DataManager.levelsPerPack).Select(i => Obj("Track" + i, levels.gameObject, false)).ToArray();
        hud.statistics = Enumerable.Range(0, DataManager.levelsPerPack).Select(i => Add<IRDSStatistics>("Statistics" + i, gameContainer)).ToArray();
        return hud;
    }

    /// <summary>
    /// Maps button names to GameHud actions. A name missing from the map throws
    /// KeyNotFoundException while the scene is being built.
    /// </summary>
    static GameObject RacePanel(string name, GameHud hud, params string[] buttons)
    {
        var actions = new Dictionary<string, UnityAction> {
            ["continue"] = hud.clickContinueFromWin, ["restart"] = hud.restartClick, ["menu"] = hud.menuClick,
            ["garage"] = hud.garageClick, ["level"] = hud.levelClick, ["abandon"] = hud.clickAbandonLevel };
        var panel = Obj(name, hud.gameObject, false);
        foreach (var button in buttons) Btn(button, panel, actions[button]);
        return panel;
    }

    static void Car(string tag, GameObject parent)
    {
        var car = Obj(tag, parent);
        // FindGameObjectWithTag and FindGameObjectsWithTag match this tag, not the name.
        car.tag = tag;
        // LevelClass reads IRDSCarControllerAI from the Player, and OpponentsImprov reads
        // VehicleController from each AI, so every car carries both components.
        car.AddComponent<IRDSCarControllerAI>();
        car.AddComponent<VehicleController>();
    }

    /// <summary>A table laid out with its copies, as the editor would have saved it.</summary>
    static UIDynamicTable Table(string name, GameObject parent, int number, string elementName, Action<GameObject> buildElement)
    {
        var table = Add<UIDynamicTable>(name, parent);
        table.element = Obj(elementName, table.gameObject, false);
        buildElement(table.element);
        table.number = number;
        table.refresh();
        return table;
    }

    /// <summary>
    /// Adds count active child images, image0 onward. ImageArray.index later leaves only one of
    /// them active.
    /// </summary>
    static ImageArray Images(string name, GameObject parent, int count)
    {
        var images = Add<ImageArray>(name, parent);
        for (int i = 0; i < count; i++) Add<Image>("image" + i, images.gameObject);
        return images;
    }

    /// <summary>
    /// A null parent makes a root object. An inactive object also makes its children inactive in
    /// the hierarchy, so show and click skip them.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Every component sits on its own new object, named as the field it fills.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        var label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Without onClick the button starts with no listener; Garage and the MoreApps wiring above add
    /// their own.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick = null)
    {
        var button = Add<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}
