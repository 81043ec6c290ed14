/*
 * Keeps the shared GameVars counters in step with the run. Awake takes the item model, game vars
 * and rabbit from the GameController, then subscribes to item, landing, store and achievement
 * events, and each handler updates one GameVars field or calls one GameVars method. Update
 * recomputes the distance every frame from the rabbit's path position. OnDestroy removes the same
 * handlers, so every subscription added in Awake needs a matching removal there.
 */
using UnityEngine;

public class GameVarsController : MonoBehaviour
{
    public GameController gameController;

    GameVars gameVars;
    AppModel appModel;
    ItemsModel itemsModel;
    WokRabbit wokRabbit;

    float startDistance;

    /// <summary>
    /// Reads gameController's fields, so they must already be assigned in the inspector when this
    /// runs, or the subscriptions below fail.
    /// </summary>
    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
        itemsModel = gameController.itemsModel;
        gameVars = gameController.gameVars;
        wokRabbit = gameController.wokRabbit;

        itemsModel.OnGrabCoin += ItemsModel_OnGrabCoin;
        itemsModel.OnCrushFitRabbit += ItemsModel_OnJumpRabbit;
        itemsModel.OnBounceTurtle += ItemsModel_OnJumpTurtle;
        itemsModel.OnCrushSpider += ItemsModel_OnJumpSpider;
        itemsModel.OnCrushPrairieDog += ItemsModel_OnCrushPrairieDog;
        itemsModel.OnClaimCoins += CoinsPerEnemy_OnClaimCoins;

        wokRabbit.wokJumper.pathKinematics.OnGroundEnter += WokRabbitKinematics_OnGroundEnter;

        appModel.storeModel.OnPurchasePermanentPowerUp += StoreModel_OnPurchasePermanentPowerUp;
        appModel.achievementsModel.OnAchieve += AchievementsModel_OnAchieve;
    }

    void Start()
    {
        // Subtracted in Update, so Distance reads 0 when the rabbit's tangent position is 74.1 and
        // is negative before that point.
        startDistance = 74.1f;   //hardcoded starting point: it is actually halfway the PowerUp1 GameObject and the PathStartPoint void GameObject at the beginning of the level

        // Only reads whether the doubler was bought before the run; a purchase during the run is
        // picked up by StoreModel_OnPurchasePermanentPowerUp.
        gameVars.coinsDoublerEnabled = appModel.storeModel.GetPermanentPowerUp("PermanentCoinsDoubler").Purchased;
    }

    void OnDestroy()
    {
        itemsModel.OnGrabCoin -= ItemsModel_OnGrabCoin;
        itemsModel.OnCrushFitRabbit -= ItemsModel_OnJumpRabbit;
        itemsModel.OnBounceTurtle -= ItemsModel_OnJumpTurtle;
        itemsModel.OnCrushSpider -= ItemsModel_OnJumpSpider;
        itemsModel.OnCrushPrairieDog -= ItemsModel_OnCrushPrairieDog;
        itemsModel.OnClaimCoins -= CoinsPerEnemy_OnClaimCoins;

        wokRabbit.wokJumper.pathKinematics.OnGroundEnter -= WokRabbitKinematics_OnGroundEnter;

        appModel.storeModel.OnPurchasePermanentPowerUp -= StoreModel_OnPurchasePermanentPowerUp;
        appModel.achievementsModel.OnAchieve -= AchievementsModel_OnAchieve;
    }

    void Update()
    {
        // Example: a tangent value of 100 gives a Distance of 100 - 74.1 = 25.9.
        gameVars.Distance = wokRabbit.wokJumper.terrainSequenceTraveler.GetPositionInSequence().tangentValue - startDistance;
    }

    void ItemsModel_OnGrabCoin(GameObject obj)
    {
        gameVars.GrabCoins(1);
    }

    /// <summary>
    /// A crushed fit rabbit adds to both the total and the streak;
    /// WokRabbitKinematics_OnGroundEnter clears the streak, so it counts rabbits crushed between
    /// landings.
    /// </summary>
    void ItemsModel_OnJumpRabbit(GameObject obj)
    {
        gameVars.JumpedRabbits++;
        gameVars.RabbitsInARow++;
    }

    /// <summary>
    /// Subscribed to OnBounceTurtle, so each bounce on a turtle counts as a jumped turtle.
    /// </summary>
    void ItemsModel_OnJumpTurtle(GameObject obj)
    {
        gameVars.JumpedTurtles++;
    }

    void ItemsModel_OnJumpSpider(GameObject obj)
    {
        gameVars.JumpedSpiders++;
    }

    void ItemsModel_OnCrushPrairieDog(GameObject obj)
    {
        gameVars.JumpedPrairieDogs++;
    }

    /// <summary>
    /// The amount is the enemy's random coin amount, passed on by the ItemsModel collide methods;
    /// it goes through BounceCoins, not GrabCoins.
    /// </summary>
    void CoinsPerEnemy_OnClaimCoins(GameObject enemy, int coinsAmount)
    {
        gameVars.BounceCoins(coinsAmount);
    }

    void WokRabbitKinematics_OnGroundEnter()
    {
        gameVars.RabbitsInARow = 0;
    }

    void StoreModel_OnPurchasePermanentPowerUp(PermanentPowerUpModel permanentPowerUpModel)
    {
        // Other permanent power-ups are ignored here, and the flag is read back from the store
        // instead of being set straight to true.
        if (permanentPowerUpModel.id == "PermanentCoinsDoubler")
        {
            gameVars.coinsDoublerEnabled = appModel.storeModel.GetPermanentPowerUp("PermanentCoinsDoubler").Purchased;
        }
    }
    
    void AchievementsModel_OnAchieve(AchievementNewModel achievement)
    {
        gameVars.SetAchievement(achievement);

        // Runs after the GameVars update and reports the achievement's step name and reward to
        // analytics.
        GoogleAnalyticsController.reportAchievementEarned(achievement.GetStepName(), achievement.GetReward());
    }
}
