/*
 * Builds the menu layer in code from one entry, BuildAppCanvas. It creates a canvas flagged to
 * survive scene loads. For each menu state it makes a screen through Screen or Response, adds the
 * screen's controller and hands it labels, buttons and tiles. Tile counts come from appModel's
 * store lists at build time, one tile per entry. Buttons get their listeners in order, often
 * pairing a controller method with a ButtonSelectorController or backButton call. Templates sit
 * under an inactive holder, and the ads model is attached to the appModel object rather than the
 * canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The AppCanvas of scene "Home" (kept across scenes): one screen per AppSession menu state, each an AppOverlayController
// with its HiddenUI and its controller, plus the loading screen, the video ad and the achievement toast.
public static partial class HomeScene
{
    /// <summary>
    /// The selector is written to (its store, coins and recharge button fields) and also called
    /// from click handlers built here, so it has to exist before this runs.
    /// </summary>
    static void BuildAppCanvas(ButtonSelectorController selector)
    {
        GameObject canvas = Obj("AppCanvas");
        Add<AppCanvas>(canvas).dontDestroyOnLoad = true;
        // Read once and used by several close and OK handlers below.
        AppSession session = appModel.appSession;
        // Templates Instantiate copies; the holder stays inactive so they never show themselves.
        GameObject prefabs = Obj("Prefabs", canvas, false);

        // Settings
        GameObject settingsScreen = Screen(canvas, "Settings", AppSessionID.Settings);
        SettingsUIController settings = Add<SettingsUIController>(settingsScreen);
        settings.titleText = Label(settingsScreen, "Title", "Settings");
        settings.musicToggle = Toggle(settingsScreen, "MusicToggle", false);
        settings.musicToggle.onValueChanged.AddListener(settings.MusicToggleChanged);
        Label(settings.musicToggle.gameObject, "Label", "Music off");
        settings.soundFXToggle = Toggle(settingsScreen, "SoundToggle", false);
        settings.soundFXToggle.onValueChanged.AddListener(settings.SoundToggleChanged);
        Label(settings.soundFXToggle.gameObject, "Label", "Sound off");
        settings.VersionText = Label(settingsScreen, "VersionText");
        // One click runs the three listeners in the order added: backButton.SetStandBy, then
        // SetPrevStandBy, then the settings controller's tutorial handler.
        Button tutorial = MenuButton(settingsScreen, "TutorialButton", "Show Tutorial");
        tutorial.onClick.AddListener(backButton.SetStandBy);
        tutorial.onClick.AddListener(backButton.SetPrevStandBy);
        tutorial.onClick.AddListener(settings.OnShowTutorialButtonClick);
        MenuButton(settingsScreen, "CloseButton", "Close", "Back").onClick.AddListener(settings.CloseButtonClick);

        // Store top
        GameObject storeScreen = Screen(canvas, "Store", AppSessionID.StoreTopMenu);
        StoreUIController store = Add<StoreUIController>(storeScreen);
        store.titleText = Label(storeScreen, "Title", "Store");
        store.coinsText = Label(storeScreen, "CoinsText");
        store.CoinButton = MenuButton(storeScreen, "CoinsButton", "Coins");
        store.CoinButton.onClick.AddListener(store.OnCoinsButtonClick);
        // The Coins button opens the coins store through the store controller and then calls the
        // selector's SelectCoinsButton. Get Coins on the not-enough-coins screen does the same.
        store.CoinButton.onClick.AddListener(selector.SelectCoinsButton);
        store.SkinButton = MenuButton(storeScreen, "SkinsButton", "Skins");
        store.SkinButton.onClick.AddListener(store.OnSkinsButtonClick);
        store.UpgradesButton = MenuButton(storeScreen, "UpgradesButton", "Upgrades");
        store.UpgradesButton.onClick.AddListener(store.OnUpgradesButtonClick);
        store.DealButton = MenuButton(storeScreen, "DealsButton", "Deals");
        store.DealButton.onClick.AddListener(store.OnDealsButtonClick);
        Button storeClose = MenuButton(storeScreen, "CloseButton", "Close", "Back");
        storeClose.onClick.AddListener(store.OnCloseButtonClick);
        storeClose.onClick.AddListener(selector.SelectButton);
        // The selector is handed the four store buttons only after all of them exist.
        selector.CoinStoreButton = store.CoinButton;
        selector.SkinStoreButton = store.SkinButton;
        selector.UpgradeStoreButton = store.UpgradesButton;
        selector.DealButton = store.DealButton;

        // Coins store: one tile a coin pack of the store's list
        GameObject coinsScreen = Screen(canvas, "CoinsStore", AppSessionID.CoinsMenu);
        Label(coinsScreen, "Title", "Coins");
        // The count follows coinsItemsModels.Count when this runs. An empty list gives no tiles
        // and leaves selector.CoinsButton unassigned. Each tile's CoinsIndex is its position, so
        // CoinsItem2 is bound to entry 2.
        for (int i = 0; i < appModel.storeModel.coinsItemsModels.Count; i++)
        {
            Button tile = Button(coinsScreen, "CoinsItem" + i);
            CoinsItemUIController item = Add<CoinsItemUIController>(tile.gameObject);
            item.CoinsIndex = i;
            item.coinsText = Label(tile.gameObject, "CoinsText");
            item.priceText = Label(tile.gameObject, "PriceText");
            item.percentOffText = Label(tile.gameObject, "PercentOffText");
            tile.onClick.AddListener(item.OnClick);
            if (i == 0)
            {
                selector.CoinsButton = tile;
            }
        }
        MenuButton(coinsScreen, "CloseButton", "Close", "Back").onClick.AddListener(session.CloseCoinsStore);

        // Skins store: one tile a skin
        GameObject skinsScreen = Screen(canvas, "SkinsStore", AppSessionID.SkinsMenu);
        SkinsMenuController skins = Add<SkinsMenuController>(skinsScreen);
        skins.titleText = Label(skinsScreen, "Title", "Skins");
        skins.coinsText = Label(skinsScreen, "CoinsText");
        skins.CloseButton = MenuButton(skinsScreen, "CloseButton", "Close", "Back");
        skins.CloseButton.onClick.AddListener(skins.OnCloseButtonClick);
        skins.CloseButton.onClick.AddListener(backButton.SetStore);
        skins.ScrollView = Add<ScrollRect>(Obj("ScrollView", skinsScreen));
        // Made with a RectTransform from the start, because ScrollRect.content takes a
        // RectTransform. SetParent with false keeps its local values instead of preserving its
        // world position.
        GameObject skinsContent = new GameObject("Content", typeof(RectTransform));
        skinsContent.transform.SetParent(skins.ScrollView.transform, false);
        skins.ScrollView.content = skinsContent.GetComponent<RectTransform>();
        // skin.ID is the tile's index in storeSkinModels, and the first tile becomes
        // FirstSkinButton. With no skins, FirstSkinButton stays unset.
        for (int i = 0; i < appModel.storeModel.storeSkinModels.Count; i++)
        {
            Button tile = Button(skinsContent, "Skin" + i);
            SkinUIController skin = Add<SkinUIController>(tile.gameObject);
            skin.ID = i;
            skin.nameText = Label(tile.gameObject, "NameText");
            skin.descriptionText = Label(tile.gameObject, "DescriptionText");
            skin.coinImage = Add<Image>(Obj("CoinImage", tile.gameObject));
            skin.priceText = Label(tile.gameObject, "PriceText");
            skin.checkText = Label(tile.gameObject, "CheckText", "Selected");
            skin.selectText = Label(tile.gameObject, "SelectText", "Select");
            tile.onClick.AddListener(skin.OnClick);
            if (i == 0)
            {
                skins.FirstSkinButton = tile;
            }
        }

        // Upgrades store: the permanent power-ups, the coins doubler and a tile an upgradable power-up
        GameObject upgradesScreen = Screen(canvas, "UpgradesStore", AppSessionID.UpgradesMenu);
        UpgradesMenuController upgrades = Add<UpgradesMenuController>(upgradesScreen);
        upgrades.titleText = Label(upgradesScreen, "Title", "Upgrades");
        upgrades.coinsText = Label(upgradesScreen, "CoinsText");
        // Only the permanent coins-doubler tile is kept, as UpgradeStoreButton. The consumable
        // doubler tile is not stored anywhere.
        upgrades.UpgradeStoreButton = PermanentItem(upgradesScreen, "CoinsDoublerItem", "PermanentCoinsDoubler");
        ConsumableItem(upgradesScreen, "DoublerItem", "CoinsDoubler");
        // One tile per upgradable model, named from its id. Two models with the same id would give
        // two objects with the same name.
        foreach (UpgradablePowerUpModel model in appModel.storeModel.upgradablePowerUpModels)
        {
            Button tile = Button(upgradesScreen, model.id + "Item");
            UpgradablePowerUpUIController item = Add<UpgradablePowerUpUIController>(tile.gameObject);
            item.id = model.id;
            item.nameText = Label(tile.gameObject, "NameText");
            item.levelText = Label(tile.gameObject, "LevelText");
            item.descriptionText = Label(tile.gameObject, "DescriptionText");
            item.priceText = Label(tile.gameObject, "PriceText");
            item.checkText = Label(tile.gameObject, "CheckText", "Maxed");
            tile.onClick.AddListener(item.OnClick);
        }
        Button upgradesClose = MenuButton(upgradesScreen, "CloseButton", "Close", "Back");
        upgradesClose.onClick.AddListener(upgrades.OnCloseButtonClick);
        // As with the skins close button, closing upgrades also sets backButton to the store.
        upgradesClose.onClick.AddListener(backButton.SetStore);

        // Deals store: the selected deal, its time left, and its buy button
        GameObject dealsScreen = Screen(canvas, "DealsStore", AppSessionID.DealsMenu);
        Label(dealsScreen, "Title", "Deals");
        DealsUIController deals = Add<DealsUIController>(dealsScreen);
        deals.DealImage = Add<Image>(Obj("DealImage", dealsScreen));
        deals.offerText = Label(dealsScreen, "OfferText");
        deals.priceText = Label(dealsScreen, "PriceText");
        deals.timeLeftText = Label(dealsScreen, "TimeLeftText");
        MenuButton(dealsScreen, "BuyButton", "Buy").onClick.AddListener(deals.OnBuyButtonClick);
        MenuButton(dealsScreen, "CloseButton", "Close", "Back").onClick.AddListener(session.CloseDealsStore);

        // Achievements: the list is built from the AchievementUIController prefab when the screen opens
        GameObject achievementsScreen = Screen(canvas, "Achievements", AppSessionID.Achievements);
        AchievementsUIController achievements = Add<AchievementsUIController>(achievementsScreen);
        Label(achievementsScreen, "Title", "Achievements");
        achievements.CloseButton = MenuButton(achievementsScreen, "CloseButton", "Close", "Back");
        achievements.CloseButton.onClick.AddListener(achievements.OnCloseButtonClick);
        achievements.ScrollView = Add<ScrollRect>(Obj("ScrollView", achievementsScreen));
        achievements.ScrollViewContent = new GameObject("Content", typeof(RectTransform));
        achievements.ScrollViewContent.transform.SetParent(achievements.ScrollView.transform, false);
        achievements.ScrollView.content = achievements.ScrollViewContent.GetComponent<RectTransform>();
        // The row template is built under the inactive Prefabs holder, so it never shows itself.
        // The trophy panel below is a fixed object of this screen.
        achievements.AchievementPrefab = AchievementPrefab(prefabs);
        GameObject trophy = Obj("EarnedTrophy", achievementsScreen);
        EarnedTrophyUI trophyUI = Add<EarnedTrophyUI>(trophy);
        trophyUI.levelText = Label(trophy, "LevelText");
        trophyUI.rewardText = Label(trophy, "RewardText");
        trophyUI.descriptionText = Label(trophy, "DescriptionText");
        achievements.EarnedTrophyUI = trophy;
        achievements.TrophyOkButton = MenuButton(trophy, "OkButton", "OK");
        achievements.TrophyOkButton.onClick.AddListener(achievements.CloseTrophy);

        // More games: the banners of the game data
        GameObject moreGamesScreen = Screen(canvas, "MoreGames", AppSessionID.MoreGames);
        MoreGamesUIController moreGames = Add<MoreGamesUIController>(moreGamesScreen);
        Label(moreGamesScreen, "Title", "More Games");
        moreGames.BannerObjects = new List<GameObject>();
        moreGames.banners = new Image[3];
        // Three fixed banner slots, each created inactive. BannerObjects and banners share
        // indices, so banners[i] is the Image on BannerObjects[i].
        for (int i = 0; i < 3; i++)
        {
            // A C# for loop shares one variable across iterations. Without this copy every lambda
            // would read i after the loop ends and call OnBannerClick(3). With it, slot 1 passes
            // 1.
            int index = i;
            Button banner = Button(moreGamesScreen, "Banner" + i);
            banner.gameObject.SetActive(false);
            Label(banner.gameObject, "Label", "Banner " + (i + 1));
            banner.onClick.AddListener(() => moreGames.OnBannerClick(index));
            moreGames.BannerObjects.Add(banner.gameObject);
            moreGames.banners[i] = Add<Image>(banner.gameObject);
        }
        MenuButton(moreGamesScreen, "CloseButton", "Close", "Back").onClick.AddListener(moreGames.CloseButtonClick);

        // Promo
        GameObject promoScreen = Screen(canvas, "Promo", AppSessionID.Promo);
        PromoController promo = Add<PromoController>(promoScreen);
        promo.PromoImage = Add<Image>(Obj("PromoImage", promoScreen));
        promo.PromoButton = Button(promoScreen, "PromoButton");
        promo.PromoButton.gameObject.AddComponent<RectTransform>();
        promo.PromoButtonText = Label(promo.PromoButton.gameObject, "Label");
        promo.PromoButton.onClick.AddListener(promo.OnPromoButtonClicked);
        MenuButton(promoScreen, "CloseButton", "Close", "Back").onClick.AddListener(promo.OnPromoClose);

        // Not enough coins
        GameObject coinsRequestScreen = Screen(canvas, "CoinsRequest", AppSessionID.CoinsRequest);
        MoreCoinsUIController moreCoins = Add<MoreCoinsUIController>(coinsRequestScreen);
        Label(coinsRequestScreen, "Title", "Not enough coins");
        moreCoins.BuyCoins = MenuButton(coinsRequestScreen, "BuyCoinsButton", "Get Coins");
        moreCoins.BuyCoins.onClick.AddListener(moreCoins.OnOKButtonClick);
        // Runs after the controller's OK handler, in the order added.
        moreCoins.BuyCoins.onClick.AddListener(selector.SelectCoinsButton);
        MenuButton(coinsRequestScreen, "CancelButton", "Cancel", "Back").onClick.AddListener(moreCoins.OnCancelButtonClick);

        // No lives: recharge with coins or unlock the game
        GameObject unlockScreen = Screen(canvas, "UnlockRequest", AppSessionID.RequestingUnlock);
        Label(unlockScreen, "Title", "Out of lives");
        // The recharge tile is kept by the selector as RechargeButton; the unlock tile is a
        // permanent item.
        selector.RechargeButton = ConsumableItem(unlockScreen, "RechargeItem", "Recharge");
        PermanentItem(unlockScreen, "UnlockItem", "Unlock");
        Button unlockClose = MenuButton(unlockScreen, "CloseButton", "Close", "Back");
        unlockClose.onClick.AddListener(session.CloseLivesMenu);
        // Closing the out-of-lives screen runs two listeners in order: the session closes the
        // lives menu, then backButton is set to the main menu.
        unlockClose.onClick.AddListener(backButton.SetMainMenu);

        // Purchase responses: each writes its response's message, and its OK closes back
        Response(canvas, "IAPResponse", AppSessionID.IAPResponse, AppSessionID.PromoResponse).onClick.AddListener(session.CloseIAP_Response);
        Response(canvas, "DealResponse", AppSessionID.DealPurchaseResponse).onClick.AddListener(session.CloseDealPurchaseResponse);
        Button permanentOk = Response(canvas, "PermanentResponse", AppSessionID.PermanentPurchaseResponse);
        // GetComponentInParent checks the button and then its ancestors. It finds the
        // PurchaseResponseUIController on the PermanentResponse screen that holds this OK button.
        permanentOk.onClick.AddListener(permanentOk.GetComponentInParent<PurchaseResponseUIController>().OnPermanentOKButtonClick);
        // A plain screen with no controller: a title and an OK button that closes through the
        // session.
        GameObject videoAdResponse = Screen(canvas, "VideoAdResponse", AppSessionID.VideoAdResponse);
        Label(videoAdResponse, "Title", "Video Coins");
        MenuButton(videoAdResponse, "OkButton", "OK").onClick.AddListener(session.CloseVideoAdResponse);

        // Video ad (AdsModel on AppModel opens it on the VideoAd state); the ad ending credits the pack (AppVarsController)
        // and shows its response (AdsModelController)
        GameObject videoAd = Obj("VideoAd", canvas, false);
        // The ads model is a child of the appModel object, not of the canvas. It is wired three
        // ways: it gets the inactive VideoAd object, its controller gets the session, and the app
        // vars controller gets the model.
        GameObject adsObject = Obj("AdsModel", appModel.gameObject);
        AdsModel ads = Add<AdsModel>(adsObject);
        ads.videoAd = videoAd;
        Add<AdsModelController>(adsObject).appSession = session;
        appModel.appVars.GetComponent<AppVarsController>().adsModel = ads;
        MenuButton(videoAd, "CloseButton", "Close", "Back").onClick.AddListener(ads.CloseVideo);

        // Loading screen of the SceneLoader
        GameObject loading = Obj("Loading", canvas);
        LoadingUIController loadingUI = Add<LoadingUIController>(loading);
        loadingUI.loadingText = Label(loading, "LoadingText", "Loading...");

        // Achievement toast
        GameObject toast = Obj("AchievementToast", canvas);
        AchievementNotification notification = Add<AchievementNotification>(toast);
        notification.Icon = Add<Image>(Obj("Icon", toast)).gameObject;
        notification.CheckMark = Obj("CheckMark", toast);
        notification.descriptionText = Label(toast, "DescriptionText");
        // The toast's controller gets three 1x1 sprites from Sprites.
        Add<AchievementNotificationController>(toast).NotificationSprites = Sprites(3);
    }

    // A menu screen: shown while the AppSession is in one of its states.
    static GameObject Screen(GameObject canvas, string name, params AppSessionID[] states)
    {
        GameObject screen = Obj(name, canvas);
        // Menu screens carry only an AppOverlayController, with no HiddenUI as the game's screens
        // have. The state list is copied from the params array.
        Add<AppOverlayController>(screen).targetStates = new List<AppSessionID>(states);
        return screen;
    }

    // A purchase response screen; returns its OK button.
    static Button Response(GameObject canvas, string name, params AppSessionID[] states)
    {
        GameObject screen = Obj(name, canvas);
        PurchaseResponseUIController response = Add<PurchaseResponseUIController>(screen);
        // The response controller holds the target states itself, instead of an
        // AppOverlayController. Its message label starts empty.
        response.targetStates = new List<AppSessionID>(states);
        Label(screen, "Title", "Purchase");
        response.messageText = Label(screen, "MessageText");
        return MenuButton(screen, "OkButton", "OK");
    }

    /// <summary>
    /// Builds a consumable tile and returns it so callers can keep it. The Unlimited label sits
    /// under its own Check object created with false, unlike the permanent tile, whose check label
    /// is a direct child.
    /// </summary>
    static Button ConsumableItem(GameObject parent, string name, string id)
    {
        Button tile = Button(parent, name);
        ConsumablePowerUpUI item = Add<ConsumablePowerUpUI>(tile.gameObject);
        item.id = id;
        item.nameText = Label(tile.gameObject, "NameText");
        item.availableText = Label(tile.gameObject, "AvailableText");
        item.descriptionText = Label(tile.gameObject, "DescriptionText");
        item.coinImage = Add<Image>(Obj("CoinImage", tile.gameObject));
        item.priceText = Label(tile.gameObject, "PriceText");
        item.checkText = Label(Obj("Check", tile.gameObject, false), "CheckText", "Unlimited");
        tile.onClick.AddListener(item.OnClick);
        return tile;
    }

    /// <summary>
    /// Same shape as ConsumableItem, with a permanent controller and no available-count label.
    /// </summary>
    static Button PermanentItem(GameObject parent, string name, string id)
    {
        Button tile = Button(parent, name);
        PermanentPowerUpUIController item = Add<PermanentPowerUpUIController>(tile.gameObject);
        item.id = id;
        item.nameText = Label(tile.gameObject, "NameText");
        item.descriptionText = Label(tile.gameObject, "DescriptionText");
        item.coinImage = Add<Image>(Obj("CoinImage", tile.gameObject));
        item.priceText = Label(tile.gameObject, "PriceText");
        item.checkText = Label(tile.gameObject, "CheckText", "Purchased");
        tile.onClick.AddListener(item.OnClick);
        return tile;
    }

    /// <summary>
    /// Builds the achievement row template: a 300 by 400 object parented with its local values
    /// kept. Its Button's click calls the row's own controller. It holds four labels, five state
    /// images, an icon and twelve icon sprites.
    /// </summary>
    static GameObject AchievementPrefab(GameObject parent)
    {
        GameObject prefab = new GameObject("Achievement", typeof(RectTransform));
        prefab.transform.SetParent(parent.transform, false);
        prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 400);
        Button button = Add<Button>(prefab);
        AchievementUIController item = Add<AchievementUIController>(prefab);
        button.onClick.AddListener(item.OnAchievementClick);
        item.nameText = Label(prefab, "NameText");
        item.descriptionText = Label(prefab, "DescriptionText");
        item.checkText = Label(prefab, "CheckText", "Done");
        item.rewardText = Label(prefab, "RewardText");
        item.RewardImage = Add<Image>(Obj("RewardImage", prefab)).gameObject;
        item.CollectImage = Add<Image>(Obj("CollectImage", prefab)).gameObject;
        item.OneRunImage = Add<Image>(Obj("OneRunImage", prefab)).gameObject;
        item.TotalGlobeImage = Add<Image>(Obj("TotalGlobeImage", prefab)).gameObject;
        item.CheckImage = Add<Image>(Obj("CheckImage", prefab)).gameObject;
        item.Icon = Add<Image>(Obj("Icon", prefab));
        item.AchievementIcons = Sprites(12);
        return prefab;
    }

    /// <summary>
    /// Each sprite wraps its own new 1x1 texture, with a rect covering that single pixel and its
    /// pivot at Vector2.zero, the bottom-left corner. A count of 0 returns an empty array.
    /// </summary>
    static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        }
        return sprites;
    }
}
