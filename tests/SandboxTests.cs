/*
 * Launches the Sandbox scene and exercises its tool components one by one: swipes, multitons, the
 * object pool, delay and timer helpers, language lookup, trophies, a row generator with a
 * kinematic runner, joystick mapping and a string-keyed state machine. Most tests advance time
 * with Engine.Run or GameRun waits, then read the objects that GameRun.Get finds by path.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The developer tool components of the Sandbox scene, as the host builds it.
public class SandboxTests
{
    [Fact]
    public void SwipeUpShowsNinetyAndMultitonsAnswerByName()
    {
        GameRun.Launch("Sandbox");
        // A swipe from (100, 100) straight up to (100, 200) has an angle of 90 degrees.
        GameRun.Do("touch Began 100 100", "touch Moved 100 200");
        Assert.Equal("90", GameRun.Get<Text>("Swipe/Angle").text);
        string log = GameRun.Do("click Multiton/X1", "click Multiton/Y");
        // Each multiton click logs one line, so the log splits into exactly these two entries in
        // click order.
        Assert.Equal(new[] { "multi-x", "multi-y" }, log.Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void PoolRotatesPrefabsAndGrowsWhenEmpty()
    {
        GameRun.Launch("Sandbox");
        Engine.Run(1.6f);
        // PoolTest has taken all four clones, placed left to right.
        Assert.Equal(new[] { "Ball_0", "Cube_1", "Ball_2", "Cube_3" },
            new[] { 5f, 10f, 15f, 20f }.Select(x => Engine.Roots.First(r => r.activeSelf && r.transform.position.x == x && r.transform.position.y == -5).name));
        GameObject first = Engine.Find("Ball_0");
        // Taking one more object than the four already handed out makes the pool grow by 10. The
        // new clone's numbering starts from 0 again, so it shares the first clone's name but is a
        // different object.
        GameObject extra = GameRun.Get<PoolMono>("Pool").Get();
        Assert.Contains("Will create 10 more!", GameRun.Log);
        Assert.Equal("Ball_0", extra.name);
        Assert.NotSame(first, extra);
    }

    [Fact]
    public void TimeUtilsDelayCallsAndFlagSpanStopsOnTime()
    {
        GameRun.Launch("Sandbox");
        MultitonUI ui = GameRun.Get<MultitonUI>("Multiton");
        int calls = 0;
        TimeUtils.InvokeAfterFrames(ui, 0, () => calls++);
        // A count of 0 frames runs the action at once, before InvokeAfterFrames returns.
        Assert.Equal(1, calls);
        // Called between frames, as from an input event: the frames counted are the ones after this one.
        TimeUtils.InvokeAfterFrames(ui, 2, () => calls++);
        // Two frames' time is not yet enough; the call lands on the next frame.
        Engine.Run(2 / 60f);
        Assert.Equal(1, calls);
        Engine.Frame();
        Assert.Equal(2, calls);
        TimeUtils.InvokeAfterTime(ui, ui, 0.5f, "Y");
        // The 0.5 s delay has not run out at 0.45 s but has by 0.55 s.
        Assert.DoesNotContain("multi-y", GameRun.Do("wait 0.45"));
        Assert.Contains("multi-y", GameRun.Do("wait 0.1"));

        FlagSpan flag = new FlagSpan(ui);
        bool stopped = false;
        flag.Start(1f, () => stopped = true);
        // Restarting without a callback replaces the 1 s span together with its callback, so after
        // 0.6 s the flag is off and the callback never runs.
        flag.Start(0.5f);
        Engine.Run(0.6f);
        Assert.False(flag.Value);
        Assert.False(stopped);
        flag.Start(0.5f, () => stopped = true);
        // Stop ends the span and drops its callback.
        flag.Stop();
        Engine.Run(0.6f);
        Assert.False(stopped);
        flag.Start(0.5f, () => stopped = true);
        Engine.Run(0.6f);
        Assert.True(stopped);
        // ElapsedTime stops at the 0.5 s duration rather than counting the full 0.6 s run.
        Assert.Equal(0.5f, flag.ElapsedTime, 2);
    }

    [Fact]
    public void LanguageManagerAnswersEachLanguageAndRejectsUnknownKeys()
    {
        GameRun.Launch("Sandbox");
        LanguageManager manager = LanguageManager.Instance;
        string[] answers = new[] { Language.English, Language.Spanish, Language.Portuguese, Language.French }
            .Select(l => { manager.Language = l; return manager.GetTextByKey("play"); }).ToArray();
        Assert.Equal(new[] { "Play", "Jugar", "Jogar", "Jouer" }, answers);
        // Assert.Throws matches the exact type, so this holds only while GetTextByKey throws
        // System.Exception itself and not a subclass of it.
        Assert.Throws<Exception>(() => manager.GetTextByKey("nope"));
    }

    [Fact]
    public void TrophiesModelEarnsThePlaceAndKeepsItAfterRelaunch()
    {
        GameRun.Launch("Sandbox");
        TrophiesModel trophies = GameRun.Get<TrophiesModel>("Trophies");
        TrophyModel earned = null;
        trophies.OnEarnedTrophy += t => earned = t;
        // Place 2 earns only the second of the three trophies, Silver.
        trophies.EvaluatePlaceInRace(2);
        Assert.Equal("Silver", earned.name);
        Assert.Equal(new[] { false, true, false }, trophies.trophyModels.Select(t => t.Earned));
        trophies.Save();
        Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "trophies.dat")));

        // Relaunching with false keeps the data folder, so the saved trophies.dat is read back.
        GameRun.Launch("Sandbox", false);
        Assert.Equal(new[] { false, true, false }, GameRun.Get<TrophiesModel>("Trophies").trophyModels.Select(t => t.Earned));
    }

    [Fact]
    public void HObjectsGeneratorKeepsItsSlotsAroundTheMovingTarget()
    {
        GameRun.Launch("Sandbox");
        Engine.Run(6.5f);
        // Runner at x 65: slots 0 to 4, each at i * 30, hills on even slots and trees on odd ones;
        // dumped objects come back for new slots of their kind, so the first row's clones are nearly all.
        Transform row = GameRun.Find("HObjects").transform;
        Transform[] objects = Enumerable.Range(0, row.childCount).Select(row.GetChild).ToArray();
        // The five slots plus at most one leftover clone from the first row give 5 or 6 children.
        Assert.InRange(objects.Length, 5, 6);
        Transform[] active = objects.Where(o => o.gameObject.activeSelf).OrderBy(o => o.position.x).ToArray();
        Assert.Equal(new[] { 0f, 30f, 60f, 90f, 120f }, active.Select(o => o.position.x));
        Assert.Equal(new[] { "Hill", "Tree", "Hill", "Tree", "Hill" }, active.Select(o => o.name.Replace("(Clone)", "")));

        // Without the ground, the runner falls below it.
        KinematicObject runner = GameRun.Get<KinematicObject>("Runner");
        runner.useGround = false;
        runner.acceleration = new Vector3(0f, -10f, 0f);
        Engine.Run(1f);
        Assert.True(runner.transform.position.y < -4f);
    }

    [Fact]
    public void JoystickHelperMapsAControllerConnectedAfterAKeyboardStart()
    {
        GameRun.Launch("Sandbox");
        Input.SetJoystickNames();
        // With no joystick names, setup reports false; naming a controller afterwards makes the
        // same static call map it.
        Assert.False(JoystickHelper.SetupInputs());
        Input.SetJoystickNames("Controller (XBOX 360 For Windows)");
        Assert.True(JoystickHelper.SetupInputs());
        Assert.Equal("Joy1_Horizontal_6thAxis", JoystickHelper.BBInput["Speed"]);
        Assert.True(JoystickHelper.useSecondHit);
    }

    [Fact]
    public void StateMachineVariantAutoTransitionsAndKeepsItsConstraints()
    {
        GameRun.Launch("Sandbox");
        SandboxStateMachine machine = GameRun.Get<SandboxStateMachine>("StateMachine");
        Assert.Equal("Idle", machine.CurrentStateID);
        Engine.Run(1.1f);
        Assert.Equal("Walk", machine.CurrentStateID);
        // Setting the current state again is refused with false, and the move from Run to Walk is
        // refused as well.
        Assert.False(machine.SetState("Walk"));
        Engine.Run(1f);
        Assert.Equal("Run", machine.CurrentStateID);
        Assert.False(machine.SetState("Walk"));
        // Unlike a refused move, which returns false, "Fly" throws.
        Assert.Throws<InvalidOperationException>(() => machine.SetState("Fly"));
        Engine.Run(1f);
        // Each state lasts about 1 s: Idle turns to Walk by 1.1 s, Walk to Run by 2.1 s, and Run
        // back to Idle by 3.1 s.
        Assert.Equal("Idle", machine.CurrentStateID);
    }
}
