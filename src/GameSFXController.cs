/*
 * Maps game, power-up, player and achievement events to named sound effects played through the
 * SFXManager on the same GameObject. Initialize subscribes every handler once and OnDestroy
 * removes the same list, so both must be edited together when an event is added. Several events
 * share one handler, so different enemies can make the same sound. The jet sounds are paused and
 * resumed with the session state so they stop while the game is paused.
 */
using UnityEngine;

[RequireComponent(typeof(SFXManager))]
public class GameSFXController : MonoBehaviour {
    public GameController gameModel;

    AppModel appModel;
    SFXManager sfxManager;

    /// <summary>
    /// Set at the end of Initialize so that a second call does not subscribe each handler twice.
    /// </summary>
    bool initialized;


    void Awake () {
        Initialize();
    }

    void Initialize() {
        if (!initialized) {
            // Thrown before any subscription, so initialized stays false and nothing is
            // subscribed.
            if (gameModel == null) throw new System.InvalidOperationException ("gameModel is null. It must be assigned in the inspector.");
            sfxManager = GetComponent<SFXManager> ();
            appModel = AppModel.Get();

            gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
            gameModel.itemsModel.OnGrabCoin += ItemsModel_OnGrabCoin;
            // Crushing or auto-defeating rabbits and prairie dogs, and auto-defeating turtles, all
            // share ItemsModel_OnDefeatEnemy; bouncing on a turtle has its own handler.
            gameModel.itemsModel.OnCrushFitRabbit += ItemsModel_OnDefeatEnemy;
            gameModel.itemsModel.OnAutoDefeatFitRabbit += ItemsModel_OnDefeatEnemy;
            gameModel.itemsModel.OnCrushSpider += ItemsModel_OnCrushSpider;
            gameModel.itemsModel.OnAutoDefeatSpider += ItemsModel_OnCrushSpider;
            gameModel.itemsModel.OnCrushHangingSpider += ItemsModel_OnCrushSpider;
            gameModel.itemsModel.OnAutoDefeatHangingSpider += ItemsModel_OnCrushSpider;
            gameModel.itemsModel.OnBounceTurtle += ItemsModel_OnBounceTurtle;
            gameModel.itemsModel.OnAutoDefeatTurtle += ItemsModel_OnDefeatEnemy;
            gameModel.itemsModel.OnCrushPrairieDog += ItemsModel_OnDefeatEnemy;
            gameModel.itemsModel.OnAutoDefeatPrairieDog += ItemsModel_OnDefeatEnemy;
            gameModel.itemsModel.OnHitFitRabbit += ItemsModel_OnHitEnemy;
            gameModel.itemsModel.OnHitTurtle += ItemsModel_OnHitEnemy;
            gameModel.itemsModel.OnHitSpider += ItemsModel_OnHitEnemy;
            gameModel.itemsModel.OnHitHangingSpider += ItemsModel_OnHitEnemy;
            gameModel.itemsModel.OnHitPrairieDog += ItemsModel_OnHitEnemy;
            gameModel.itemsModel.OnHitSurpriseBox += ItemsModel_OnHitSurpriseBox;
            gameModel.powerUpsModel.OnStateStart += PowerUpsModel_OnStateStart;
            gameModel.powerUpsModel.OnStateStop += PowerUpsModel_OnStateStop;
            gameModel.wokRabbit.OnContinue += WokRabbitModel_OnContinue;

            // These events come from the app-wide achievements model, not from the game model.
            appModel.achievementsModel.OnAchieve += AchievementsModel_OnAchieve;
            appModel.achievementsModel.OnStartPopup += AchievementsModel_OnStartPopup;

            initialized = true;
        }
    }


    /// <summary>
    /// Unsubscribes from the same events as Initialize; appModel and gameModel must still be valid
    /// here.
    /// </summary>
    void OnDestroy () {
        gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
        gameModel.itemsModel.OnGrabCoin -= ItemsModel_OnGrabCoin;
        gameModel.itemsModel.OnCrushFitRabbit -= ItemsModel_OnDefeatEnemy;
        gameModel.itemsModel.OnAutoDefeatFitRabbit -= ItemsModel_OnDefeatEnemy;
        gameModel.itemsModel.OnCrushSpider -= ItemsModel_OnCrushSpider;
        gameModel.itemsModel.OnAutoDefeatSpider -= ItemsModel_OnCrushSpider;
        gameModel.itemsModel.OnCrushHangingSpider -= ItemsModel_OnCrushSpider;
        gameModel.itemsModel.OnAutoDefeatHangingSpider -= ItemsModel_OnCrushSpider;
        gameModel.itemsModel.OnBounceTurtle -= ItemsModel_OnBounceTurtle;
        gameModel.itemsModel.OnAutoDefeatTurtle -= ItemsModel_OnDefeatEnemy;
        gameModel.itemsModel.OnCrushPrairieDog -= ItemsModel_OnDefeatEnemy;
        gameModel.itemsModel.OnAutoDefeatPrairieDog -= ItemsModel_OnDefeatEnemy;
        gameModel.itemsModel.OnHitFitRabbit -= ItemsModel_OnHitEnemy;
        gameModel.itemsModel.OnHitTurtle -= ItemsModel_OnHitEnemy;
        gameModel.itemsModel.OnHitSpider -= ItemsModel_OnHitEnemy;
        gameModel.itemsModel.OnHitHangingSpider -= ItemsModel_OnHitEnemy;
        gameModel.itemsModel.OnHitPrairieDog -= ItemsModel_OnHitEnemy;
        gameModel.itemsModel.OnHitSurpriseBox -= ItemsModel_OnHitSurpriseBox;
        gameModel.powerUpsModel.OnStateStart -= PowerUpsModel_OnStateStart;
        gameModel.powerUpsModel.OnStateStop -= PowerUpsModel_OnStateStop;
        gameModel.wokRabbit.OnContinue -= WokRabbitModel_OnContinue;

        appModel.achievementsModel.OnAchieve -= AchievementsModel_OnAchieve;
        appModel.achievementsModel.OnStartPopup -= AchievementsModel_OnStartPopup;
    }

    void GameSession_OnStateStart (GameStateID state, object[] args) {
        switch (state) {
        case GameStateID.Paused:
            sfxManager.PlaySFX ("Pause");
            // Besides playing the pause sound, this pauses the two jet sounds so they do not keep
            // playing during the pause.
            PauseSFX ();
            break;

        case GameStateID.Resuming:
            sfxManager.PlaySFX ("Resume");
            break;

        // The jets are resumed only when the state becomes Playing; Resuming plays its sound but
        // leaves them paused.
        case GameStateID.Playing:
            UnPauseSFX ();
            break;
        }
    }

    /// <summary>
    /// Only the two jet sounds are paused and resumed; other effects are not touched.
    /// </summary>
    void PauseSFX() {
        sfxManager.PauseSFX ("VerticalJet");
        sfxManager.PauseSFX ("VerticalJetLow");
    }

    void UnPauseSFX() {
        sfxManager.UnPauseSFX ("VerticalJet");
        sfxManager.UnPauseSFX ("VerticalJetLow");
    }

    void ItemsModel_OnGrabCoin (GameObject coin) {
        sfxManager.PlaySFX ("GrabCoin");
    }

    /// <summary>
    /// Shared by several enemy kinds, so each of those defeats plays the same HitFitRabbit sound.
    /// </summary>
    void ItemsModel_OnDefeatEnemy (GameObject enemy) {
        sfxManager.PlaySFX ("HitFitRabbit");
    }

    void ItemsModel_OnCrushSpider (GameObject spider) {
        sfxManager.PlaySFX ("CrushSpider");
    }

    void ItemsModel_OnBounceTurtle (GameObject obj) {
        sfxManager.PlaySFX ("FinalHit");
    }

    /// <summary>
    /// With no power-up active, a hit plays WROhNo and FinalHit; with any power-up active, it plays
    /// WRGrrr and FirstHit instead.
    /// </summary>
    void ItemsModel_OnHitEnemy (GameObject gameObject) {
        if (!gameModel.powerUpsModel.IsAnyPowerUpEnabled) {
            sfxManager.PlaySFX ("WROhNo");
            sfxManager.PlaySFX("FinalHit");
        } else {
            sfxManager.PlaySFX ("WRGrrr");
            sfxManager.PlaySFX ("FirstHit");
        }
    }

    void ItemsModel_OnHitSurpriseBox (GameObject obj) {
        sfxManager.PlaySFX ("Surprise");
    }

    void PowerUpsModel_OnStateStart (PowerUpID state, object[] args) {
        if (state == PowerUpID.EnemiesFreezer) {
            sfxManager.PlaySFX ("Freezing");
        }
    }

    /// <summary>
    /// The same Freezing sound marks both the start and the end of EnemiesFreezer; other power-ups
    /// make no sound here.
    /// </summary>
    void PowerUpsModel_OnStateStop (PowerUpID state) {
        if (state == PowerUpID.EnemiesFreezer) {
            sfxManager.PlaySFX ("Freezing");
        }
    }

    void WokRabbitModel_OnContinue () {
        sfxManager.PlaySFX ("Continue");
    }

    void AchievementsModel_OnAchieve (AchievementNewModel obj) {
        sfxManager.PlaySFX ("Achievement");
    }

    /// <summary>
    /// The popup reuses the Surprise sound that surprise boxes also play.
    /// </summary>
    void AchievementsModel_OnStartPopup (AchievementNewModel obj) {
        sfxManager.PlaySFX ("Surprise");
    }
}
