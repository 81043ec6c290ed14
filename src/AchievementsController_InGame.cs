/*
 * Turns gameplay counters into achievement progress. Awake subscribes to the session and
 * game-variable events and caches the app-wide achievements model, and OnDestroy removes the same
 * handlers. Each enemy or coin event, and each frame's distance gain, is added to two counters: a
 * lifetime Total one and a per-run OneRun one. Distance has no event, so Update polls it and
 * forwards only the positive whole-unit change since the last poll.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true)]
public class AchievementsController_InGame : MonoBehaviour {
    public GameController gameModel;

    /// <summary>
    /// Shared app-level model obtained from AppModel in Awake; every handler writes to it.
    /// </summary>
    AchievementsModel achievementsModel;
    /// <summary>
    /// Last whole-number distance already credited; it starts at 0, so the first positive reading
    /// is credited in full.
    /// </summary>
    int prevDistance;


    void Awake () {
        // Fails fast because every subscription below dereferences gameModel.
        if (gameModel == null) throw new System.InvalidOperationException ("gameModel can not be null. It must be assigned in the inspector.");
        gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
        gameModel.gameVars.OnJumpedRabbitsChange += GameVars_OnJumpedRabbitsChange;
        gameModel.gameVars.OnJumpedTurtlesChange += GameVars_OnJumpedTurtlesChange;
        gameModel.gameVars.OnJumpedSpidersChange += GameVars_OnJumpedSpidersChange;
        gameModel.gameVars.OnCrushedPrairieDogsChange += GameVars_OnCrushedPrairieDogsChange;
        gameModel.gameVars.OnRabbitsInARowChange += GameVars_OnRabbitsInARowChange;
        gameModel.gameVars.OnGrabCoins += GameVars_OnGrabCoins;

        achievementsModel = AppModel.Get().achievementsModel;
        prevDistance = 0;
    }


    void OnDestroy () {
        // Removing the handlers here stops the game model's events from calling into this
        // component once it is destroyed.
        gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
        gameModel.gameVars.OnJumpedRabbitsChange -= GameVars_OnJumpedRabbitsChange;
        gameModel.gameVars.OnJumpedTurtlesChange -= GameVars_OnJumpedTurtlesChange;
        gameModel.gameVars.OnJumpedSpidersChange -= GameVars_OnJumpedSpidersChange;
        gameModel.gameVars.OnCrushedPrairieDogsChange -= GameVars_OnCrushedPrairieDogsChange;
        gameModel.gameVars.OnRabbitsInARowChange -= GameVars_OnRabbitsInARowChange;
        gameModel.gameVars.OnGrabCoins -= GameVars_OnGrabCoins;
    }


    void GameSession_OnStateStart (GameStateID state, object[] args) {
    }


    void Update () {
        // Truncating to int drops fractions: with Distance 12.7 and prevDistance 10 the delta is
        // 2, both counters rise by 2 and prevDistance becomes 12. A lower reading, such as after a
        // reset, gives a delta of 0 or less, and nothing is credited until Distance passes the old
        // value again.
        int deltaDistance = (int)gameModel.gameVars.Distance - prevDistance;
        if (deltaDistance > 0) {
            prevDistance = (int)gameModel.gameVars.Distance;
            achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.TotalDistance, deltaDistance);
            achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.OneRunDistance, deltaDistance);
        }
    }


    /// <summary>
    /// The new total in the argument is ignored; each change event counts as exactly one jump for
    /// both counters.
    /// </summary>
    void GameVars_OnJumpedRabbitsChange (int jumpedRabbits) {
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.TotalJumpOnRabbit, 1);
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.OneRunJumpOnRabbit, 1);
    }

    void GameVars_OnJumpedTurtlesChange (int jumpedTurtles) {
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.TotalJumpOnTurtle, 1);
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.OneRunJumpOnTurtle, 1);
    }

    void GameVars_OnJumpedSpidersChange (int jumpedSpiders) {
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.TotalJumpOnSpider, 1);
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.OneRunJumpOnSpider, 1);
    }

    void GameVars_OnCrushedPrairieDogsChange (int jumpedPrairieDogs) {
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.TotalJumpOnPrairie, 1);
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.OneRunJumpOnPrairie, 1);
    }

    void GameVars_OnRabbitsInARowChange (int rabbitsInArow) {
    }

    /// <summary>
    /// Unlike the jump handlers, this adds the amount from the argument rather than 1.
    /// </summary>
    void GameVars_OnGrabCoins (int coins) {
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.TotalCollectCoins, coins);
        achievementsModel.IncrementAchievement (AchievementsModel.AchievementType.OneRunCollectCoins, coins);
    }
}
