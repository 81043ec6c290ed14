using System;
using UnityEngine;

/// <summary>
/// The player root: initialises the vehicle, ramps its speed from startSpeed to maxSpeed over
/// maxSpeedTime of play, and sends each collision of the vehicle to ItemsModel by the other
/// object's item type. A side hit defeats it; once it lies on the ground the session offers a
/// continue while one is allowed, else the run is lost.
/// </summary>
public class WokRabbit : MonoBehaviour
{
    public WokJumper wokJumper;

    // Other vehicles riding the same session (the Vehicles scene), initialised with the rabbit's.
    public AbstractVehicle[] vehicles = new AbstractVehicle[0];

    public float startSpeed;

    public float maxSpeed;

    public float maxSpeedTime;

    public event Action<float> OnSpeedChange;

    public event Action OnContinue;

    GameController gameController;
    float playingTime;
    float speed;
    AbstractEnemy defeatingEnemy;

    /// <summary>
    /// The rabbit passes through enemies while the session is not Playing (being defeated, out of
    /// fuel).
    /// </summary>
    bool Ghosting
    {
        get { return gameController.gameSession.CurrentState != GameStateID.Playing; }
    }

    public void Init(GameController gameController)
    {
        this.gameController = gameController;
        wokJumper.Init(gameController);
        foreach (AbstractVehicle vehicle in vehicles) vehicle.Init(gameController);
        wokJumper.OnCollision += WokJumper_OnCollision;
        gameController.gameSession.OnStateStart += GameSession_OnStateStart;
        wokJumper.OnHitGround += WokJumper_OnHitGround;
        gameController.itemsModel.OnHitFitRabbit += ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitTurtle += ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitSpider += ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitHangingSpider += ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitPrairieDog += ItemsModel_OnHitEnemy;
    }

    /// <summary>
    /// A paid continue: the enemy that downed the rabbit is defeated, so it hits it no more, and the
    /// rabbit rides on from where it fell (the session resumes play).
    /// </summary>
    public void Continue()
    {
        defeatingEnemy.Defeat();
        if (OnContinue != null) OnContinue();
        gameController.gameSession.Resume();
    }

    void ItemsModel_OnHitEnemy(GameObject enemy)
    {
        defeatingEnemy = enemy.GetComponentInParent<AbstractEnemy>();
        gameController.gameSession.Defeat(gameController.gameVars);
    }

    void WokJumper_OnHitGround()
    {
        if (gameController.gameVars.CanContinue())
            gameController.gameSession.PromptContinue();
        else
            gameController.gameSession.Lose(gameController.gameVars);
    }

    void OnDestroy()
    {
        if (gameController == null) return;
        wokJumper.OnCollision -= WokJumper_OnCollision;
        gameController.gameSession.OnStateStart -= GameSession_OnStateStart;
        wokJumper.OnHitGround -= WokJumper_OnHitGround;
        gameController.itemsModel.OnHitFitRabbit -= ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitTurtle -= ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitSpider -= ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitHangingSpider -= ItemsModel_OnHitEnemy;
        gameController.itemsModel.OnHitPrairieDog -= ItemsModel_OnHitEnemy;
    }

    void GameSession_OnStateStart(GameStateID state, object[] args)
    {
        if (state == GameStateID.Ready)
        {
            playingTime = 0f;
        }
    }

    void Update()
    {
        if (gameController != null && gameController.gameSession.CurrentState == GameStateID.Playing)
        {
            playingTime += Time.deltaTime;
            SetSpeed(Mathf.Lerp(startSpeed, maxSpeed, playingTime / maxSpeedTime));
        }
    }

    void SetSpeed(float value)
    {
        wokJumper.pathKinematics.pathVelocity.tangentValue = value;
        if (value != speed)
        {
            speed = value;
            if (OnSpeedChange != null) OnSpeedChange(speed);
        }
    }

    void WokJumper_OnCollision(Collider2D vehicle, Collider2D other, float angle)
    {
        ItemsModel itemsModel = gameController.itemsModel;
        bool invincibility = gameController.powerUpsModel.CurrentState == PowerUpID.Invincibility;

        switch (itemsModel.itemsDefinitions.GetItemType(other.tag))
        {
            case ItemType.Coin:
                itemsModel.CollideWithCoin(other, angle);
                break;
            case ItemType.FitRabbit:
                itemsModel.CollideWithFitRabbit(other, angle, Ghosting, invincibility);
                break;
            case ItemType.Turtle:
                itemsModel.CollideWithTurtle(other, angle, Ghosting, invincibility);
                break;
            case ItemType.Spider:
                itemsModel.CollideWithSpider(other, angle, Ghosting, invincibility);
                break;
            case ItemType.HangingSpider:
                itemsModel.CollideWithHangingSpider(other, angle, Ghosting, invincibility);
                break;
            case ItemType.PrairieDog:
                itemsModel.CollideWithPrairieDog(other, angle, Ghosting, invincibility);
                break;
            case ItemType.SurpriseBox:
            case ItemType.PUSlow:
            case ItemType.PUFast:
            case ItemType.PUFreeze:
            case ItemType.PUInvincible:
            case ItemType.PURocket:
                itemsModel.CollideWithSurpriseBox(other);
                break;
        }
    }
}
