/*
 * Keeps the power-up model in step with the session and the store. On Start it copies each
 * power-up's upgraded duration from the store. A surprise-box hit picks a power-up from the box's
 * tag, and entering BeingDefeated or OutOfFuel clears the active one.
 */
using UnityEngine;

public class PowerUpsModelController : MonoBehaviour {
    public GameController gameController;

    GameSession gameSession;
    ItemsModel itemsModel;
    PowerUpsModel powerUpsModel;
    AppModel appModel;


    void Awake () {
        if (gameController == null) throw new System.InvalidOperationException ("gameController can not be null. it must be assigned in the inspector.");
        powerUpsModel = gameController.powerUpsModel;
        gameSession = gameController.gameSession;
        itemsModel = gameController.itemsModel;

        gameSession.OnStateStart += GameSession_OnStateStart;
        itemsModel.OnHitSurpriseBox += ItemsModel_OnHitSurpriseBox;

        appModel = AppModel.Get();
    }


    /// <summary>
    /// Runs after Awake, once the references are cached. The store keys differ from the PowerUpID
    /// names: "Freezer" feeds EnemiesFreezer and "Acceleration" feeds TimeAcceleration.
    /// </summary>
    void Start () {
        powerUpsModel.SetPowerUpUpgrade (PowerUpID.GlidingWok, appModel.storeModel.GetUpgradablePowerUp ("GlidingWok").GetDuration ());
        powerUpsModel.SetPowerUpUpgrade (PowerUpID.Invincibility, appModel.storeModel.GetUpgradablePowerUp ("Invincibility").GetDuration ());
        powerUpsModel.SetPowerUpUpgrade (PowerUpID.EnemiesFreezer, appModel.storeModel.GetUpgradablePowerUp ("Freezer").GetDuration ());
        powerUpsModel.SetPowerUpUpgrade (PowerUpID.TimeAcceleration, appModel.storeModel.GetUpgradablePowerUp ("Acceleration").GetDuration ());
        powerUpsModel.SetPowerUpUpgrade (PowerUpID.TimeDeceleration, appModel.storeModel.GetUpgradablePowerUp ("Deceleration").GetDuration ());
    }


    void OnDestroy () {
        gameSession.OnStateStart -= GameSession_OnStateStart;
        itemsModel.OnHitSurpriseBox -= ItemsModel_OnHitSurpriseBox;
    }


    void GameSession_OnStateStart (GameStateID state, object[] args) {
        if (state == GameStateID.BeingDefeated || state == GameStateID.OutOfFuel) {
            powerUpsModel.SetNoPowerUp ();
        }
    }


    void ItemsModel_OnHitSurpriseBox (GameObject obj) {
        // A tag matching none of the checks leaves NoPowerUp, which is still passed to SetState.
        PowerUpID state = PowerUpID.NoPowerUp;
        if (obj.tag == "SurpriseBox") {
            // The int overload of Random.Range excludes its upper bound, so with six PowerUpID
            // values this yields 1 to 5, skipping the value cast from 0.
            state = (PowerUpID)Random.Range (1, System.Enum.GetValues (typeof(PowerUpID)).Length);
        }
        else if (obj.tag == "PUFreeze") {
            state = PowerUpID.EnemiesFreezer;
        }
        else if (obj.tag == "PUSlow") {
            state = PowerUpID.TimeDeceleration;
        }
        else if (obj.tag == "PUFast") {
            state = PowerUpID.TimeAcceleration;
        }
        else if (obj.tag == "PUInvincible") {
            state = PowerUpID.Invincibility;
        }
        else if (obj.tag == "PURocket") {
            state = PowerUpID.GlidingWok;
        }
        powerUpsModel.SetState (state);
    }
}
