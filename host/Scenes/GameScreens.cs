/*
 * Builds the run's interface and audio in code. BuildScreens adds an event system and a canvas.
 * For each session state it calls Screen, adds that screen's controller, points the controller's
 * gameModel at the given GameController and hands it its labels, sliders and buttons. BuildResults
 * and BuildPowerUpsHUD are called at its end. BuildSounds is a separate entry: it turns the
 * GameSounds names into one audio source each and registers them with an SFXManager in the same
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

// The run's screens and sounds in scene "Game": the GameCanvas with a screen per session state (tutorial, start
// power-up offer, pause, continue offer, results), the pause button and the power-ups HUD; the game's SFXManager
// "GameSFX" with its sound list and the sound and music controllers. Menus opened from these screens are the
// AppCanvas's (kept from Home).
public static partial class GameScene
{
    /// <summary>
    /// Each name becomes a child object, an audio source and an SFXManager entry at the same index.
    /// BuildSounds finds the Jump and GrabCoin entries by looking their names up here.
    /// </summary>
    static readonly string[] GameSounds = { "Achievement", "Continue", "CrushSpider", "FinalHit", "FirstHit", "Freezing",
        "GrabCoin", "HitFitRabbit", "HitGround", "Jump", "Pause", "Resume", "Results", "Surprise", "VerticalJet",
        "VerticalJetLow", "WRGrrr", "WROhNo" };

    /// <summary>
    /// game.playerInput has to be non-null when this runs, since the pause button's handler
    /// delegate is made from it while building.
    /// </summary>
    static void BuildScreens(GameController game)
    {
        // Unity UI only receives pointer and click input when an EventSystem is in the scene, so
        // one is added before any button.
        Add<EventSystem>(Obj("EventSystem"));
        GameObject canvas = Obj("GameCanvas");

        GameObject tutorialScreen = Screen(canvas, "TutorialScreen", GameStateID.FTUE);
        // Every session screen is built in the same steps: create it for its state, add the
        // controller, set gameModel, then give the controller its fields. Button handlers are the
        // controller's own methods.
        FTUEUIController tutorial = Add<FTUEUIController>(tutorialScreen);
        tutorial.gameModel = game;
        Label(tutorialScreen, "Text", "Press to jump, hold while falling to glide. Land on enemies, not into them!");
        Caption(Button(tutorialScreen, "PlayButton", tutorial.OnPlayButtonClick), "Play");

        GameObject offerScreen = Screen(canvas, "StartPowerUpScreen", GameStateID.PromptingStartPowerUp);
        PromptStartPowerUpUIController offer = Add<PromptStartPowerUpUIController>(offerScreen);
        offer.gameModel = game;
        Label(offerScreen, "Title", "Double the coins of this run?");
        offer.availableText = Label(offerScreen, "AvailableText");
        offer.slider = Slider(offerScreen, "Countdown", 0f, 1f, 1f);
        // Caption returns the Button it is given, so the captioned button goes into the controller
        // field in one expression.
        offer.PowerupButton = Caption(Button(offerScreen, "OKButton", offer.OnOKButtonClick), "Use Coins Doubler");
        Caption(Button(offerScreen, "CloseButton", offer.OnCloseButtonClick), "No thanks");

        // The pause button sits on the canvas itself rather than inside a Screen, so it has no
        // GameSessionUI tying it to a state. It calls the player input's PauseResume, not a screen
        // controller.
        Caption(Button(canvas, "PauseButton", game.playerInput.PauseResume), "Pause");

        GameObject pauseScreen = Screen(canvas, "PauseScreen", GameStateID.Paused);
        PauseUIController pause = Add<PauseUIController>(pauseScreen);
        pause.gameModel = game;
        pause.titleText = Label(pauseScreen, "Title", "Paused");
        pause.livesObject = Obj("Lives", pauseScreen);
        pause.livesText = Label(pause.livesObject, "LivesText");
        pause.PlayButton = Caption(Button(pauseScreen, "PlayButton", pause.PlayButtonClick), "Resume");
        Caption(Button(pauseScreen, "HomeButton", pause.HomeButtonClick), "Home");
        Caption(Button(pauseScreen, "ReplayButton", pause.ReplayButtonClick), "Replay");
        Caption(Button(pauseScreen, "SettingsButton", pause.SettingsButtonClick), "Settings");
        pause.storeButton = Caption(Button(pauseScreen, "StoreButton", pause.StoreButtonClick), "Store");
        Caption(Button(pauseScreen, "AchievementsButton", pause.OnAchievementsButtonClick), "Achievements");
        pause.musicToggle = Toggle(pauseScreen, "MusicToggle", false);
        pause.musicToggle.onValueChanged.AddListener(pause.MusicToggleChanged);
        Label(pause.musicToggle.gameObject, "Label", "Music off");
        pause.soundFXToggle = Toggle(pauseScreen, "SoundToggle", false);
        pause.soundFXToggle.onValueChanged.AddListener(pause.SoundToggleChanged);
        Label(pause.soundFXToggle.gameObject, "Label", "Sound off");

        GameObject continueScreen = Screen(canvas, "ContinueScreen", GameStateID.PromptingContinue);
        ContinueUIController offerContinue = Add<ContinueUIController>(continueScreen);
        offerContinue.gameModel = game;
        Label(continueScreen, "Title", "Continue?");
        offerContinue.priceText = Label(continueScreen, "PriceText");
        offerContinue.slider = Slider(continueScreen, "Countdown", 0f, 1f, 1f);
        Caption(Button(continueScreen, "ContinueButton", offerContinue.OnContinueButtonClick), "Continue");

        BuildResults(canvas, game);
        BuildPowerUpsHUD(canvas, game);
    }

    static void BuildResults(GameObject canvas, GameController game)
    {
        GameObject screen = Screen(canvas, "ResultsScreen", GameStateID.ResultScreen);
        ResultsUIController results = Add<ResultsUIController>(screen);
        results.gameModel = game;
        Label(screen, "DistanceLabel", "Distance");
        results.distanceText = Label(screen, "DistanceText");
        results.bestDistanceLabel = Label(screen, "BestDistanceLabel", "Best");
        results.bestDistanceText = Label(screen, "BestDistanceText");
        Scaled(results.bestDistanceText.gameObject);
        Label(screen, "CoinsLabel", "Coins");
        results.coinsText = Label(screen, "CoinsText");
        results.bankCoinsText = Label(screen, "BankCoinsText");
        results.livesObject = Obj("Lives", screen);
        // Created with false as its third argument, like the promo pages below. It gets the same
        // ScaleAnimator as the best-distance text.
        results.AchievementEarned = Obj("AchievementEarned", screen, false);
        Label(results.AchievementEarned, "Text", "Achievement earned!");
        Scaled(results.AchievementEarned);
        results.ReplayButton = Caption(Button(screen, "ReplayButton", results.ReplayButtonClick), "Replay");
        Caption(Button(screen, "HomeButton", results.HomeButtonClick), "Home");
        Caption(Button(screen, "SettingsButton", results.OnSettingsButtonClick), "Settings");
        results.storeButton = Caption(Button(screen, "StoreButton", results.StoreButtonClick), "Store");
        Button achievements = Caption(Button(screen, "AchievementsButton", results.OnAchievementsButtonClick), "Achievements");
        // The badge controller goes on the achievements button. Its badge image, the badge's Count
        // label and the Collect! object are all children of that button.
        results.CollectArrow = Add<AchievementBadgeController>(achievements.gameObject);
        results.CollectArrow.AchievementBadge = Add<Image>(Obj("Badge", achievements.gameObject));
        results.CollectArrow.AchievementBadgeText = Label(results.CollectArrow.AchievementBadge.gameObject, "Count");
        results.CollectArrow.CollectTextAndArrow = Obj("CollectArrow", achievements.gameObject, false);
        Label(results.CollectArrow.CollectTextAndArrow, "Text", "Collect!");

        // The banner: one promotion a ResultsBannerChooser.PromotionTypes entry.
        Button banner = Button(screen, "BannerButton", results.OnBannerButtonClick);
        results.BannerImage = Add<Image>(banner.gameObject);
        results.ResultsBanner = Add<ResultsBannerChooser>(banner.gameObject);
        // Each of the six names becomes a child of the banner button, created with false and
        // labelled with its own name. It is stored in Promos at the same index, so Promos[4] is
        // the object Deal2.
        string[] promos = { "Deal1", "Skins1", "Coins", "Upgrades", "Deal2", "Skins2" };
        results.ResultsBanner.Promos = new GameObject[promos.Length];
        for (int i = 0; i < promos.Length; i++)
        {
            results.ResultsBanner.Promos[i] = Obj(promos[i], banner.gameObject, false);
            Label(results.ResultsBanner.Promos[i], "Text", promos[i]);
        }
    }

    // The slider and the icon of the running power-up (a page per power-up, in the PowerUpID order).
    static void BuildPowerUpsHUD(GameObject canvas, GameController game)
    {
        GameObject obj = Obj("PowerUpsHUD", canvas);
        PowerUpsHUD hud = Add<PowerUpsHUD>(obj);
        hud.gameModel = game;
        hud.slider = Slider(obj, "Slider", 0f, 1f, 1f);
        hud.sliderFill = Add<Image>(Obj("Fill", hud.slider.gameObject));
        hud.iconsPager = Add<Pager>(Obj("Icons", obj));
        hud.iconsPager.pages = new List<GameObject>();
        // powerUpsOrder and the pager's pages are filled in the same order, so page i is the icon
        // of powerUpsOrder[i]. With these five ids, page 2 is the EnemiesFreezer icon.
        hud.powerUpsOrder = List(PowerUpID.GlidingWok, PowerUpID.Invincibility, PowerUpID.EnemiesFreezer,
            PowerUpID.TimeAcceleration, PowerUpID.TimeDeceleration);
        foreach (PowerUpID id in hud.powerUpsOrder)
        {
            // Concatenating an enum value with a string uses its name, so PowerUpID.Invincibility
            // gives the object InvincibilityIcon. The page stored is the object, not the Image.
            hud.iconsPager.pages.Add(Add<Image>(Obj(id + "Icon", hud.iconsPager.gameObject)).gameObject);
        }
    }

    // The game's sounds: SFXManager "GameSFX" (a source a sound) with the controllers that play them, and the
    // controllers that pause and resume the kept background music with the session.
    static void BuildSounds(GameController game)
    {
        GameObject obj = Obj("GameSFX");
        SFXManager manager = Add<SFXManager>(obj);
        // The list is sized from GameSounds, so entry i holds the single source of child
        // GameSounds[i]: 18 names give 18 entries.
        manager.soundFXList = new SFXManager.SFX[GameSounds.Length];
        for (int i = 0; i < GameSounds.Length; i++)
        {
            AudioSource source = Add<AudioSource>(Obj(GameSounds[i], obj));
            source.clip = new AudioClip { name = GameSounds[i] };
            // Only names starting with VerticalJet loop, which here are VerticalJet and
            // VerticalJetLow; every other sound plays once.
            source.loop = GameSounds[i].StartsWith("VerticalJet");
            manager.soundFXList[i] = new SFXManager.SFX { name = GameSounds[i], sources = new[] { source } };
        }
        // A jump's pitch varies at random; coins grabbed in a row climb a scale from 1, which starts again a second later.
        manager.soundFXList[System.Array.IndexOf(GameSounds, "Jump")].pitch = new AdvancedInspector.RangeFloat(0.9f, 1.1f);
        // IndexOf returns -1 for a name missing from GameSounds, and indexing with -1 throws.
        // These settings therefore rely on the exact names in that array.
        SFXManager.SFX grabCoin = manager.soundFXList[System.Array.IndexOf(GameSounds, "GrabCoin")];
        grabCoin.pitchMode = SFXManager.PitchMode.MusicalScale;
        grabCoin.pitchStart = 1f;
        Add<GameSFXController>(obj).gameModel = game;
        Add<GameSFX_WokRabbitObserver>(obj).wokRabbit = game.wokRabbit;

        GameObject music = Obj("GameMusic");
        Add<GameMusicController>(music).gameModel = game;
        Add<BackgroundMusicController_InGame>(music).gameModel = game;
    }

    // A screen of the run: shown while the session is in one of its states.
    static GameObject Screen(GameObject canvas, string name, params GameStateID[] states)
    {
        GameObject screen = Obj(name, canvas);
        Add<HiddenUI>(screen);
        // The states are copied into a new list rather than sharing the params array. Each call in
        // this class passes a single state.
        Add<GameSessionUI>(screen).targetStates = new List<GameStateID>(states);
        return screen;
    }

    /// <summary>
    /// Adds a child named Label with the caption text and returns the same button, so calls nest as
    /// Caption(Button(...), text).
    /// </summary>
    static Button Caption(Button button, string caption)
    {
        Label(button.gameObject, "Label", caption);
        return button;
    }

    static void Scaled(GameObject obj)
    {
        // The curve runs straight from value 0 at time 0 to value 1 at time 1, so at time 0.5 it
        // gives 0.5.
        Add<ScaleAnimator>(obj).animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    }
}
