/*
 * Runs the start-up from Splash and checks what GlobalVars holds once Home is reached, then
 * relaunches in the same folder to check that saved state is reused. Other tests time the Intro's
 * Go button and cover failures. In those, WithHosts points the data host elsewhere through
 * UNITY_HOSTS, either away from any server or at a GameDataServer serving a copy of the game data
 * changed by CopyFolder's caller.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 1 and 2: the Splash scene loads the game data from the data server stand-in and goes on through Intro to Home.
public class StartupTests
{
    [Fact]
    public void StartUpAppliesTheGameDataAndReachesHome()
    {
        GameRun.Launch();
        // 20 s of game time is enough for Splash to load the data and pass through Intro to Home.
        string log = GameRun.Do("wait 20");

        Assert.Equal("Home", Engine.ActiveScene);
        Assert.Contains("Running for the first time!", log);
        GlobalVars vars = GlobalVars.Instance;
        Assert.Equal(5, vars.Lives);
        Assert.Equal(10, vars.FreeLivesMinutes);
        Assert.Equal("6000", vars.products["com.ixvanix.wokrabbitgooglecoins03"].amount);
        Assert.Equal("1000", vars.powerups["Freezer"][2].price);
        Assert.Equal(new[] { 100, 200, 400 }, vars.continues);
        Assert.Equal("PermanentCoinsDoubler", vars.deals[2].PermanentIndex);
        Assert.Equal("FreeCoins", vars.Promo.PromoAction);
        Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "deal01.png")));
        // The launch event is reported exactly once over the whole start-up.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Analytics: reportLaunchAppEvent"));

        // A scene that spawns another GlobalVars leaves the kept one in place.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
        GameRun.Do("wait 0.1");
        Assert.Same(vars, GlobalVars.Instance);

        // A later launch in the same folder loads the saved state and the saved images.
        GameRun.Launch("Splash", false);
        log = GameRun.Do("wait 20");
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.DoesNotContain("Running for the first time!", log);
        Assert.Contains("ServerController banner 0 image loaded from the saved file", log);
    }

    [Fact]
    public void TheIntroShowsGoAfterItsDelayAndGoesHomeOnAClickOrByItself()
    {
        foreach (bool click in new[] { true, false })
        {
            GameRun.Launch();
            // Polling in 0.05 s steps measures the Intro's timing from its start to within one
            // step.
            while (Engine.ActiveScene != "Intro")
            {
                GameRun.Do("wait 0.05");
            }
            GameRun.Do("wait 4.1");
            Assert.False(GameRun.Find("Canvas/GoButton").activeSelf);
            GameRun.Do("wait 0.2");
            // The Go button therefore appears between 4.1 s and 4.3 s into the Intro.
            Assert.True(GameRun.Find("Canvas/GoButton").activeSelf);
            // Without a click, the Intro stays until 12.5 s.
            GameRun.Do(click ? "click Canvas/GoButton" : "wait 8", "wait 0.1");
            Assert.Equal(click ? "Home" : "Intro", Engine.ActiveScene);
            GameRun.Do("wait 0.3");
            // Without a click, 4.3 + 8 + 0.1 = 12.4 s is still the Intro and 12.7 s is Home, which
            // brackets 12.5 s.
            Assert.Equal("Home", Engine.ActiveScene);
        }
    }

    [Fact]
    public void AnUnreachableServerShowsTheNetworkErrorScreenWhoseButtonQuits()
    {
        // With the data host redirected, loading fails, and within 2 s the network menu is up.
        WithHosts("gamedata.example=127.0.0.1:9", () =>
        {
            GameRun.Launch();
            GameRun.Do("wait 2");
            Assert.True(GameRun.Find("Canvas/NetworkMenu").activeSelf);
            GameRun.Do("click Canvas/NetworkMenu/NetworkButton");
            Assert.True(Engine.QuitRequested);
        });
    }

    [Fact]
    public void ANewerAdminFileStopsAtTheVersionScreen()
    {
        // A new folder for each run under the temp directory keeps the changed admin file away
        // from the shared game data.
        string data = Path.Combine(Path.GetTempPath(), "wokrabbit-tests", Guid.NewGuid().ToString("N"));
        CopyFolder(Path.Combine(AppContext.BaseDirectory, "gamedata"), data);
        string admin = Path.Combine(data, "android/datafiles/googleplay/wokrabbit/wokadmin.txt");
        // Only the copy's admin file version is raised, from 2 to 3.
        File.WriteAllText(admin, File.ReadAllText(admin).Replace("\"AdminFileVersion\": 2", "\"AdminFileVersion\": 3"));
        using (GameDataServer server = new GameDataServer(data))
        {
            WithHosts("gamedata.example=127.0.0.1:" + server.Port, () =>
            {
                GameRun.Launch();
                string log = GameRun.Do("wait 3", "click Canvas/VersionMenu/VersionButton");
                Assert.True(GameRun.Find("Canvas/VersionMenu").activeSelf);
                // Loading stops in the VersionScreen state and never reaches the promo file, and
                // the version button opens the game's URL.
                Assert.Equal(GlobalVars.LoadingState.VersionScreen, GlobalVars.Instance.IsLoading);
                Assert.DoesNotContain("promo file loaded", log);
                Assert.Contains("OpenURL: " + GlobalVars.Instance.gameURL, log);
            });
        }
    }

    static void WithHosts(string hosts, Action run)
    {
        // The previous value, possibly null, is put back in finally even when an assertion inside
        // run fails; setting null removes the variable.
        string saved = Environment.GetEnvironmentVariable("UNITY_HOSTS");
        Environment.SetEnvironmentVariable("UNITY_HOSTS", hosts);
        try
        {
            run();
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_HOSTS", saved);
        }
    }

    static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // File.Copy without overwrite throws if the target already exists, which the fresh
            // folder rules out.
            File.Copy(file, target);
        }
    }
}
