/*
 * Drives the Home scene through GameRun commands (clicks, toggles, keys, method calls and waits)
 * and checks the objects it finds by path. Each test starts from LaunchHome. The saving tests
 * launch Home a second time with newFolder false, so the second run reads what the first one
 * wrote.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static GameRun;

// Home after the start-up: menus open and close, settings reach the mixer and are saved, the back key, saved models.
public class HomeTests
{
    /// <summary>
    /// Reads only the object's own active flag, so a menu counts as shown even while a parent is
    /// inactive; RunFlowTests reads activeInHierarchy instead.
    /// </summary>
    static bool Shown(string path)
    {
        return GameRun.Find(path).activeSelf;
    }

    /// <summary>
    /// GetFloat returns false when the mixer has no exposed parameter of that name, so the
    /// assertion makes a missing parameter fail here rather than hand back an unset 0.
    /// </summary>
    static float Mixer(string parameter)
    {
        float value;
        Assert.True(GameRun.Get<AudioMixerController>("AppModel/AudioMixerController").audioMixer.GetFloat(parameter, out value));
        return value;
    }

    [Fact]
    public void MenuOpensAndClosesThroughItsButtons()
    {
        LaunchHome();
        Assert.False(Shown("AppCanvas/Achievements"));
        GameRun.Do("click MainMenu/AchievementsButton", "wait 1");
        Assert.True(Shown("AppCanvas/Achievements"));
        Assert.Equal(12, GameRun.Find("AppCanvas/Achievements/ScrollView/Content").transform.childCount);
        GameRun.Do("click AppCanvas/Achievements/CloseButton", "wait 1");
        Assert.False(Shown("AppCanvas/Achievements"));
    }

    [Fact]
    public void AClickOnAnAchievedItemCollectsItsReward()
    {
        LaunchHome();
        AchievementsModel achievements = GameRun.Get<AchievementsModel>("AppModel/AchievementsModel");
        AchievementNewModel first = achievements.AchievementList[0];
        // The reward is read while the item is still at level 0; after the collecting click its
        // CurrentLevel is 1.
        int reward = first.GetReward();
        // Incrementing by exactly the first step's goal makes the item achieved, which is what
        // lets the click collect it.
        achievements.IncrementAchievement(first.AchType, first.AchievementSteps[0].Goal);
        string log = GameRun.Do("click MainMenu/AchievementsButton", "wait 1", "click AppCanvas/Achievements/ScrollView/Content/Achievement(Clone)", "wait 1");
        Assert.Contains("Analytics: reportAchievementCollected " + first.AchievementSteps[0].StepName + ", " + reward, log);
        // The bank equals the reward alone because a new data folder starts with no coins.
        Assert.Equal(reward, GameRun.Get<AppVars>("AppModel/AppVars").BankCoins);
        Assert.True(Shown("AppCanvas/Achievements/EarnedTrophy"));
        Assert.Equal(1, first.CurrentLevel);
        Assert.False(first.Achieved);
    }

    [Fact]
    public void SettingsReachTheMixerAndSurviveARestart()
    {
        LaunchHome();
        GameRun.Do("click MainMenu/SettingsButton", "toggle AppCanvas/Settings/MusicToggle on", "toggle AppCanvas/Settings/SoundToggle on", "wait 1");
        // Toggling music and sound on sets both mixer levels to -80 dB, the mixer's lowest.
        Assert.Equal(-80f, Mixer("BackgroundMusicVolume"));
        Assert.Equal(-80f, Mixer("SFXVolume"));
        GameRun.Do("click AppCanvas/Settings/CloseButton");

        // Same data folder: the saved Settings value is loaded and applied to the mixer again at
        // start.
        LaunchHome(newFolder: false);
        Assert.Equal(-80f, GameRun.Get<Settings>("AppModel/Settings").BackgroundMusicVolume);
        Assert.Equal(-80f, Mixer("BackgroundMusicVolume"));
        Assert.Equal(-80f, Mixer("SFXVolume"));
    }

    [Fact]
    public void BackKeyClosesTheMenuThenQuitsFromTheMainMenu()
    {
        LaunchHome();
        // Closing a sub-store leaves the back key on the store.
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/SkinsButton", "click AppCanvas/SkinsStore/CloseButton", "wait 1",
            "key Escape", "wait 1");
        Assert.False(Shown("AppCanvas/Store"));
        Assert.False(Engine.QuitRequested);
        GameRun.Do("key Escape", "wait 1");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SavedModelsReloadAfterARestart()
    {
        LaunchHome();
        // A call command invokes the named method on the component at that path, passing the given
        // argument.
        GameRun.Do("call AppModel/AppVars AppVars.DepositCoins 750",
            "call AppModel/StoreModel StoreModel.PurchaseConsumablePowerUp CoinsDoubler", "wait 1");

        LaunchHome(newFolder: false);
        Assert.Equal(750, GameRun.Get<AppVars>("AppModel/AppVars").BankCoins);
        Assert.Equal(1, GameRun.Get<StoreModel>("AppModel/StoreModel").GetConsumablePowerUp("CoinsDoubler").AvailableQuantity);
    }
}
