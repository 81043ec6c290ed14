/*
 * Builds the Home scene by hand, in a fixed order: the services under one AppModel root, then the
 * back button and button selector controllers, an EventSystem, the AppCanvas and the main menu.
 * BuildServices fills the static appModel, and the main menu's listeners bind to the static
 * backButton, so both must be set before any menu is built. Saved models get a PersistentData and
 * its controller, and the PersistentDataManager is handed those four components directly.
 * FillStore and its Upgradable and Coins helpers give the StoreModel its skin, power-up and coin
 * item lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

// Scene "Home": the app's services (AppModel, kept across scenes), the AppCanvas with a screen per menu state (kept
// too, see HomeMenus.cs), the main menu, the back button and the remote focus controllers.
public static partial class HomeScene
{
    // The services, as the scene holds them; the menus read them while the scene is built.
    static AppModel appModel;
    static BackButtonController backButton;

    /// <summary>
    /// Order matters: BuildServices sets appModel first, and backButton is assigned before
    /// BuildMainMenu, whose listeners bind to that instance when they are added; if it were still
    /// null, binding backButton.SetSettings would throw a NullReferenceException.
    /// </summary>
    public static void Build()
    {
        BuildServices();
        backButton = Add<BackButtonController>(Obj("BackButtonController"));
        ButtonSelectorController selector = Add<ButtonSelectorController>(Obj("ButtonSelectorController"));
        Add<EventSystem>(Obj("EventSystem"));
        // The EventSystem exists before the canvas and menu, and the selector made above is the
        // one handed to the canvas builder.
        BuildAppCanvas(selector);
        BuildMainMenu();
    }

    /// <summary>
    /// Every service is a child of the one AppModel root, so whatever keeps that root keeps all of
    /// them, and each is also stored on appModel so other code reaches it through one object.
    /// </summary>
    static void BuildServices()
    {
        GameObject root = Obj("AppModel");
        appModel = Add<AppModel>(root);
        appModel.dontDestroyOnLoad = true;

        GameObject loaderObject = Obj("SceneLoader", root);
        appModel.sceneLoader = Add<SceneLoader>(loaderObject);
        // The loader and its controller share one child object.
        Add<SceneLoaderController>(loaderObject);

        appModel.persistentDataManager = Add<PersistentDataManager>(Obj("PersistentDataManager", root));

        GameObject settingsObject = Obj("Settings", root);
        appModel.settings = Add<Settings>(settingsObject);
        // Saved follows the model's Add, so the PersistentData sits on the same object as the
        // model it stores.
        Saved(settingsObject, "settings.dat");

        GameObject ftueObject = Obj("FTUE", root);
        appModel.ftue = Add<FTUE>(ftueObject);
        Saved(ftueObject, "ftue.dat");

        GameObject storeObject = Obj("StoreModel", root);
        StoreModel store = Add<StoreModel>(storeObject);
        appModel.storeModel = store;
        // The store's lists are filled here, well before its PersistentData is added by the Saved
        // call further down.
        FillStore(store);

        GameObject appVarsObject = Obj("AppVars", root);
        appModel.appVars = Add<AppVars>(appVarsObject);
        Saved(appVarsObject, "appvars.dat");
        // AppVarsController gets the store directly, and StoreModelController below gets AppVars,
        // so the two models are wired to each other in both directions.
        Add<AppVarsController>(appVarsObject).storeModel = store;

        // The store is made saved only after AppVars exists, so appModel.appVars is already set
        // when the controller receives it.
        Saved(storeObject, "store.dat");
        Add<StoreModelController>(storeObject).appVars = appModel.appVars;
        // The manager's list, as its UpdatePersistentDataObjects fills it in the editor: the saved models above.
        Set(appModel.persistentDataManager, "persistentDataObjects", new[] { settingsObject.GetComponent<PersistentData>(),
            ftueObject.GetComponent<PersistentData>(), appVarsObject.GetComponent<PersistentData>(), storeObject.GetComponent<PersistentData>() });

        // InitializeAchievements runs before the model is published on appModel, and the same
        // object serves as both achievementsModel and trophiesModel.
        AchievementsModel achievements = Add<AchievementsModel>(Obj("AchievementsModel", root));
        achievements.InitializeAchievements();
        appModel.achievementsModel = achievements;
        appModel.trophiesModel = achievements;

        // Four named effects, each with one child AudioSource; MenuButton's default "Click" is the
        // first of them.
        appModel.uiSFX = Sounds(Obj("UISFX", root), "Click", "Back", "Purchase", "Collect");

        GameObject musicObject = Obj("BackgroundMusic", root);
        BackgroundMusic music = Add<BackgroundMusic>(musicObject);
        music.tracks = new List<AudioSource>();
        // One looping track per WokRabbitSkin value, in the order Enum.GetValues returns them
        // (sorted by underlying value), so music.tracks[i] belongs to the i-th skin value.
        foreach (WokRabbitSkin skin in Enum.GetValues(typeof(WokRabbitSkin)))
        {
            AudioSource track = Add<AudioSource>(Obj(skin + "Music", musicObject));
            // The clip is a new, empty AudioClip that carries only a name, the skin followed by
            // "Theme".
            track.clip = new AudioClip { name = skin + "Theme" };
            track.loop = true;
            music.tracks.Add(track);
        }
        Add<BackgroundMusicController>(musicObject);
        appModel.backgroundMusic = music;

        appModel.dealsModel = Add<DealsModel>(Obj("DealsModel", root));
        // DealsModel reads AppVars, which is already on appModel because it was added above.
        appModel.dealsModel.appVars = appModel.appVars;

        GameObject sessionObject = Obj("AppSession", root);
        appModel.appSession = Add<AppSession>(sessionObject);
        List<AppSessionState> states = new List<AppSessionState>();
        // One AppSessionState component per AppSessionID value, all on the session object and each
        // tagged with its id; the list then goes into the session's states field through Set.
        foreach (AppSessionID id in Enum.GetValues(typeof(AppSessionID)))
        {
            AppSessionState state = Add<AppSessionState>(sessionObject);
            state.id = id;
            states.Add(state);
        }
        Set(appModel.appSession, "states", states);
        // The session controller is wired to the store and deals models built above, so it comes
        // after both.
        AppSessionController sessionController = Add<AppSessionController>(sessionObject);
        sessionController.storeModel = store;
        sessionController.dealsModel = appModel.dealsModel;

        // The mixer is a fresh AudioMixer named MainMixer, held by its controller on its own child
        // object.
        Add<AudioMixerController>(Obj("AudioMixerController", root)).audioMixer = new AudioMixer { name = "MainMixer" };
    }

    // A model saved in the persistent folder: PersistentData and its controller beside the ISavableGraph.
    static void Saved(GameObject model, string fileName)
    {
        // Both components go on the model's own object, which is where the manager's list later
        // finds them with GetComponent<PersistentData>.
        Add<PersistentData>(model).dataFileName = fileName;
        Add<PersistentDataController>(model);
    }

    /// <summary>
    /// Builds an SFXManager whose soundFXList entry i has names[i] as its name and one child
    /// AudioSource of the same name; four names give four entries, and no names give an empty list.
    /// </summary>
    static SFXManager Sounds(GameObject obj, params string[] names)
    {
        SFXManager manager = Add<SFXManager>(obj);
        manager.soundFXList = new SFXManager.SFX[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            AudioSource source = Add<AudioSource>(Obj(names[i], obj));
            source.clip = new AudioClip { name = names[i] };
            manager.soundFXList[i] = new SFXManager.SFX { name = names[i], sources = new[] { source } };
        }
        return manager;
    }

    // The store's lists as the scene holds them; StoreModel applies the game data's amounts and prices over them.
    static void FillStore(StoreModel store)
    {
        // Skin names are taken by position, so the enum must have no more than five values or
        // skinNames[s] runs past the end of the array.
        string[] skinNames = { "Normal", "Ninja", "Zombie", "SuperHero", "Santa" };
        store.storeSkinModels = new List<StoreSkinModel>();
        int s = 0;
        foreach (WokRabbitSkin skin in Enum.GetValues(typeof(WokRabbitSkin)))
        {
            // The price grows by 1000 per position: the first skin costs 0, the third 2000 and the
            // fifth 4000.
            StoreSkinModel model = new StoreSkinModel { wokRabbitSkin = skin, name = skinNames[s], description = "Ride in style", priceInCoins = 1000 * s };
            // Only the first skin starts owned and chosen, so a fresh store has exactly one
            // selected skin.
            if (s == 0)
            {
                model.Purchased = true;
                model.Selected = true;
            }
            store.storeSkinModels.Add(model);
            s++;
        }

        store.consumablePowerUpModels = List(
            new ConsumablePowerUpModel { id = "Recharge", name = "Recharge", description = "Refill your lives", purchasableQuanity = 1, priceInCoins = 500 },
            new ConsumablePowerUpModel { id = "CoinsDoubler", name = "Coins Doubler", description = "Double the coins of a run", purchasableQuanity = 1, priceInCoins = 250 });

        store.permanentPowerUpModels = List(
            new PermanentPowerUpModel { id = "Unlock", name = "Unlock Game", description = "Unlimited lives", useRealMoney = true, priceRealMoney = 2.99f },
            new PermanentPowerUpModel { id = "PermanentCoinsDoubler", name = "Coins Doubler", description = "Double your coins forever", useRealMoney = true, priceRealMoney = 1.99f });

        store.upgradablePowerUpModels = List(
            Upgradable("GlidingWok", "Gliding Wok"),
            Upgradable("Acceleration", "Time Acceleration"),
            Upgradable("Deceleration", "Time Deceleration"),
            Upgradable("Invincibility", "Invincibility"),
            Upgradable("Freezer", "Enemies Freezer"));

        store.coinsItemsModels = List(
            Coins("Handful of Coins", "com.ixvanix.wokrabbitgooglecoins01"),
            Coins("Pile of Coins", "com.ixvanix.wokrabbitgooglecoins02"),
            Coins("Bag of Coins", "com.ixvanix.wokrabbitgooglecoins03"),
            Coins("Sack of Coins", "com.ixvanix.wokrabbitgooglecoins05"),
            Coins("Chest of Coins", "com.ixvanix.wokrabbitgooglecoins06"),
            Coins("Video Coins", "com.ixvanix.wokrabbitgooglecoinsvideo"));
        // Index 5 is the sixth entry, Video Coins, so this flag depends on the order of the list
        // above.
        store.coinsItemsModels[5].videoAd = true;

        store.ContinuePrices = new[] { 10, 20, 40 };
    }

    /// <summary>
    /// Each model gets five levels, each described by its name plus a 1-based level; for example,
    /// Upgradable("Freezer", "Enemies Freezer") gives "Enemies Freezer level 1" through "Enemies
    /// Freezer level 5".
    /// </summary>
    static UpgradablePowerUpModel Upgradable(string id, string name)
    {
        UpgradablePowerUpModel model = new UpgradablePowerUpModel { id = id, name = name, finalDescription = "Fully upgraded" };
        model.upgradesData = new List<UpgradablePowerUpModel.UpgradeData>();
        for (int level = 0; level < 5; level++)
        {
            model.upgradesData.Add(new UpgradablePowerUpModel.UpgradeData { description = name + " level " + (level + 1) });
        }
        return model;
    }

    static CoinsItemModel Coins(string name, string sku)
    {
        return new CoinsItemModel { name = name, coinsSku = sku };
    }

    // The main menu of Home. Its buttons reach the services through AppModel.Get() when clicked, since on a later
    // visit the AppModel of this scene is a duplicate that gives way to the kept one.
    static void BuildMainMenu()
    {
        GameObject menu = Obj("MainMenu");
        Label(menu, "Title", "Wok Rabbit");
        MainMenuUIController mainMenu = Add<MainMenuUIController>(menu);

        // Play is the only button whose click goes to the menu controller itself; MenuButton has
        // already added the click sound, so the sound runs before OnPlayButtonClick.
        mainMenu.PlayButton = MenuButton(menu, "PlayButton", "Play");
        mainMenu.PlayButton.onClick.AddListener(mainMenu.OnPlayButtonClick);

        Button settings = MenuButton(menu, "SettingsButton", "Settings");
        // Listeners run in the order they were added: the sound from MenuButton, then opening the
        // settings state, then the two back button calls.
        settings.onClick.AddListener(() => AppModel.Get().appSession.OpenSettings());
        settings.onClick.AddListener(backButton.SetSettings);
        settings.onClick.AddListener(backButton.SetPrevMainMenu);

        Button store = MenuButton(menu, "StoreButton", "Store");
        store.onClick.AddListener(() => AppModel.Get().appSession.OpenStoreMenu());
        store.onClick.AddListener(backButton.SetStore);
        store.onClick.AddListener(backButton.SetPrevMainMenu);

        Button achievements = MenuButton(menu, "AchievementsButton", "Achievements");
        achievements.onClick.AddListener(() => AppModel.Get().appSession.OpenAchievements());
        achievements.onClick.AddListener(backButton.SetAchievements);
        achievements.onClick.AddListener(backButton.SetPrevMainMenu);
        // The badge pieces sit on the achievements button: an Image, a text label that is a child
        // of that image, and a Collect arrow that starts inactive.
        AchievementBadgeController badge = Add<AchievementBadgeController>(achievements.gameObject);
        badge.AchievementBadge = Add<Image>(Obj("Badge", achievements.gameObject));
        badge.AchievementBadgeText = Label(badge.AchievementBadge.gameObject, "Count");
        badge.CollectTextAndArrow = Obj("CollectArrow", achievements.gameObject, false);
        Label(badge.CollectTextAndArrow, "Text", "Collect!");

        Button promo = MenuButton(menu, "PromoButton", "Promo");
        // Promo and More Games change state through an AppSessionButton with a target state
        // instead of a lambda; Promo points the back button at SetStandBy rather than at a screen
        // of its own.
        Add<AppSessionButton>(promo.gameObject).targetState = AppSessionID.Promo;
        promo.onClick.AddListener(backButton.SetStandBy);
        promo.onClick.AddListener(backButton.SetPrevMainMenu);
        mainMenu.PromoButton = promo.gameObject;

        Button moreGames = MenuButton(menu, "MoreGamesButton", "More Games");
        Add<AppSessionButton>(moreGames.gameObject).targetState = AppSessionID.MoreGames;
        moreGames.onClick.AddListener(backButton.SetMoreGames);
        moreGames.onClick.AddListener(backButton.SetPrevMainMenu);
    }

    // A button with its caption, which clicks with the UI sound as the scene's buttons do.
    static Button MenuButton(GameObject parent, string name, string caption, string sound = "Click")
    {
        // The sound name is captured in the listener, and AppModel.Get() is looked up again on
        // each click; every caller here keeps the default "Click".
        Button button = Button(parent, name);
        Label(button.gameObject, "Label", caption);
        button.onClick.AddListener(() => AppModel.Get().uiSFX.PlaySFX(sound));
        return button;
    }
}
