/*
 * Plays runs in the Game scene through GameController and sets up each danger with Place, which
 * puts a named object ahead of the rabbit, then waits in game time. The assertions follow
 * game.gameSession.CurrentState through defeat, the continue prompt, pause, resume and the result
 * screen. The coins, unlock and home flows are followed through the app session. BankCoins, Lives
 * and continuesUsed are set directly on the models to reach each case.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

// The run's flow through the Game scene's screens: tutorial, start power-up offer, pause, defeat, continue, results,
// power-ups, and the scene loads that replay and home start.
public class RunFlowTests
{
    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a screen under a hidden parent
    /// does not count as shown.
    /// </summary>
    static bool Shown(string path)
    {
        return GameRun.Find(path).activeInHierarchy;
    }

    [Fact]
    public void AHitOffersAContinueThatCoinsBuyAndWithoutContinuesTheRunIsLostAndItsResultsShown()
    {
        GameController game = Play();
        AppVars appVars = AppModel.Get().appVars;
        appVars.BankCoins = 50;
        Place("FitRabbit", game, 2f, 0f);
        GameRun.Do("wait 0.1");
        // Placed 2 units ahead, the obstacle has hit within 0.1 s; defeat then plays out for up to
        // 2 s before the continue prompt.
        Assert.Equal(GameStateID.BeingDefeated, game.gameSession.CurrentState);
        GameRun.Do("wait 2");
        Assert.Equal(GameStateID.PromptingContinue, game.gameSession.CurrentState);
        // With no continue used yet, the price is the first one; StartupTests reads the continue
        // prices as 100, 200 and 400.
        Assert.Equal("100", GameRun.Get<Text>("GameCanvas/ContinueScreen/PriceText").text);

        // Too few coins: the coins request opens and the offer waits until it closes.
        GameRun.Do("click GameCanvas/ContinueScreen/ContinueButton", "wait 6");
        Assert.Equal(AppSessionID.CoinsRequest, AppModel.Get().appSession.CurrentState);
        Assert.Equal(GameStateID.PromptingContinue, game.gameSession.CurrentState);
        // Raising the bank to 150 lets the second click pay: 150 - 100 leaves the 50 checked
        // below.
        appVars.BankCoins = 150;
        GameRun.Do("click AppCanvas/CoinsRequest/CancelButton", "click GameCanvas/ContinueScreen/ContinueButton");
        Assert.Equal(1, game.gameVars.continuesUsed);
        Assert.Equal(50, appVars.BankCoins);
        Assert.True(GameRun.Find("GameSFX/Continue").GetComponent<AudioSource>().isPlaying);
        GameRun.Do("wait 2");
        Assert.Equal(GameStateID.Playing, game.gameSession.CurrentState);
        // The jogger that downed the rabbit, still ahead of it, hits it no more.
        GameRun.Do("wait 1");
        Assert.Equal(GameStateID.Playing, game.gameSession.CurrentState);

        // No continue left: the fall ends the run, and the results count up its distance, a new best.
        GameRun.Do("wait 2");
        // A count of 3 uses up all three continue prices, so the next hit goes to the results
        // instead of another offer.
        game.gameVars.continuesUsed = 3;
        Place("PrairieDog", game, 2f, 0f);
        string log = GameRun.Do("wait 3");
        Assert.Equal(GameStateID.ResultScreen, game.gameSession.CurrentState);
        Assert.True(Shown("GameCanvas/ResultsScreen"));
        log += GameRun.Do("wait 5");
        // The extra 5 s let the distance text finish counting up to the run's distance rounded to
        // a whole number.
        int distance = Mathf.RoundToInt(game.gameVars.Distance);
        Assert.True(distance > 100);
        Assert.Equal(distance.ToString(), GameRun.Get<Text>("GameCanvas/ResultsScreen/DistanceText").text);
        // As a new best, the distance is stored unrounded.
        Assert.Equal(game.gameVars.Distance, appVars.BestDistance);
        Assert.Contains("Saving data at \"appvars.dat\"", log);
        // GameRun.Log holds the whole run's output, not just the text Do returns, so an exception
        // logged at any point fails the test.
        Assert.DoesNotContain("Exception", GameRun.Log);
    }

    [Fact]
    public void ThePauseKeyPausesPlayAndResumesIt()
    {
        GameController game = Play();
        GameRun.Do("key P", "wait 0.1");
        Assert.Equal(GameStateID.Paused, game.gameSession.CurrentState);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("GameCanvas/PauseScreen"));
        Assert.DoesNotContain(AppModel.Get().backgroundMusic.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);

        // A second P does not resume at once: Resuming lasts less than 1.5 s before Playing and a
        // time scale of 1 come back.
        GameRun.Do("key P", "wait 0.1");
        Assert.Equal(GameStateID.Resuming, game.gameSession.CurrentState);
        GameRun.Do("wait 1.5");
        Assert.Equal(GameStateID.Playing, game.gameSession.CurrentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("GameCanvas/PauseScreen"));
    }

    [Fact]
    public void ATimePowerUpsScaleAnimationStopsWithThePause()
    {
        GameController game = Play();
        // DecelerateTime animates the time scale; the check 0.6 s later shows that the animation
        // does not overwrite the pause's 0.
        game.powerUpsModel.DecelerateTime();
        GameRun.Do("wait 0.1", "key P", "wait 0.5");
        Assert.Equal(GameStateID.Paused, game.gameSession.CurrentState);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ReplayFromPauseReloadsTheGameSpendingALifeOrAsksForTheUnlockAndHomeGoesAway()
    {
        GameController game = Play();
        AppVars appVars = AppModel.Get().appVars;
        int lives = appVars.Lives;
        string log = GameRun.Do("key P", "click GameCanvas/PauseScreen/ReplayButton", "wait 1");
        Assert.Contains("Resetting: Start", log);
        // Replay reloads the scene, so GameController.Get returns a new controller and one life is
        // spent.
        Assert.NotSame(game, GameController.Get());
        Assert.Equal(lives - 1, appVars.Lives);

        // No lives left: the unlock request opens and the run stays.
        appVars.Lives = 0;
        // The current controller is kept so that the next check can tell whether the scene
        // reloaded again.
        game = GameController.Get();
        log = GameRun.Do("key P", "click GameCanvas/PauseScreen/ReplayButton", "wait 1");
        Assert.Equal(AppSessionID.RequestingUnlock, AppModel.Get().appSession.CurrentState);
        Assert.DoesNotContain("Resetting: Start", log);
        Assert.Same(game, GameController.Get());

        log = GameRun.Do("click AppCanvas/UnlockRequest/CloseButton", "click GameCanvas/PauseScreen/HomeButton", "wait 1");
        Assert.Contains("GoingAway: Start", log);
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.True(ButtonSelectorController.Instance != null);
    }

    [Fact]
    public void AFreezerBoxFreezesTheEnemiesForItsDuration()
    {
        GameController game = Play();
        // Upgraded to 3 s, the freeze ends before the rabbit reaches the enemy ahead.
        game.powerUpsModel.SetPowerUpUpgrade(PowerUpID.EnemiesFreezer, 3f);
        Place("PowerUpBox", game, 0.5f, 0.5f, 2);
        GameRun.Do("wait 0.1");
        Assert.Equal(PowerUpID.EnemiesFreezer, game.powerUpsModel.CurrentState);
        Assert.True(Shown("GameCanvas/PowerUpsHUD"));
        GameRun.Do("wait 2");
        // Enemy positions are taken at about 2.1 s and match at 2.9 s while frozen. By 3.6 s the 3
        // s freeze is over, and by 4.1 s the enemies have moved.
        AbstractEnemy[] enemies = Object.FindObjectsOfType<AbstractEnemy>();
        Assert.NotEmpty(enemies);
        Vector3[] at = enemies.Select(enemy => enemy.transform.position).ToArray();
        GameRun.Do("wait 0.8");
        Assert.Equal(at, enemies.Select(enemy => enemy.transform.position));

        GameRun.Do("wait 0.7");
        Assert.Equal(PowerUpID.NoPowerUp, game.powerUpsModel.CurrentState);
        Assert.False(Shown("GameCanvas/PowerUpsHUD"));
        GameRun.Do("wait 0.5");
        Assert.NotEqual(at, enemies.Select(enemy => enemy.transform.position));
    }

    [Fact]
    public void TheTutorialRunsOnceThenADoublerIsOfferedAtTheStart()
    {
        GameController game = Play();
        Assert.Contains("FTUE: Start", GameRun.Log);
        Assert.True(AppModel.Get().ftue.introComplete);

        // Keeping the folder keeps the tutorial flag, so the second Play skips the tutorial and,
        // with one doubler owned, stops at the start power-up offer.
        LaunchHome(false);
        ConsumablePowerUpModel doubler = AppModel.Get().storeModel.GetConsumablePowerUp("CoinsDoubler");
        doubler.AvailableQuantity = 1;
        GameRun.Do("click MainMenu/PlayButton", "wait 1");
        game = GameRun.Get<GameController>("GameController");
        Assert.DoesNotContain("FTUE: Start", GameRun.Log);
        Assert.Equal(GameStateID.PromptingStartPowerUp, game.gameSession.CurrentState);
        GameRun.Do("click GameCanvas/StartPowerUpScreen/OKButton");
        Assert.Equal(GameStateID.Playing, game.gameSession.CurrentState);
        Assert.True(game.gameVars.coinsDoublerEnabled);
        // Accepting the offer spends the owned doubler and turns it on for this run.
        Assert.Equal(0, doubler.AvailableQuantity);
    }
}
