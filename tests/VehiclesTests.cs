/*
 * Drives the game through GameRun's scripted commands and then checks the game's objects and UI
 * with assertions. Each test launches from the Splash scene, waits, and clicks Play. It then
 * either calls GameSession.GoAway with Vehicles or opens the debug menu. The commands in one Do
 * call run in order, and the waits let frames pass before any state is read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Vehicles scene's vehicles answering the player's input, and the Game scene's debug menu.
public class VehiclesTests
{
    [Fact]
    public void RabbitRobotJumpsGlidesWhileHeldAndFallsOnRelease()
    {
        GameRun.Launch("Splash");
        GameRun.Do("wait 20", "click MainMenu/PlayButton", "wait 5", "call GameController/GameSession GameSession.GoAway Vehicles", "wait 5");
        PathKinematics robot = GameRun.Get<PathKinematics>("Vehicles/RabbitRobot");
        Assert.Equal(GameStateID.Playing, GameController.Get().gameSession.CurrentState);
        Assert.True(robot.IsGrounded);

        // After 0.2 seconds of holding, the robot must be rising (positive normal velocity) and
        // off the ground.
        GameRun.Do("press", "wait 0.2");
        Assert.True(robot.pathVelocity.normalValue > 0f && !robot.IsGrounded);
        // Still held past the top of the jump: it glides down at glideVelocity with no gravity.
        GameRun.Do("wait 0.4");
        Assert.Equal(0f, robot.pathAcceleration.normalValue);
        Assert.Equal(-6f, robot.pathVelocity.normalValue);
        GameRun.Do("release", "wait 0.1");
        // Once released, the normal acceleration must be -90, in place of the glide's zero.
        Assert.Equal(-90f, robot.pathAcceleration.normalValue);
        // This is a substring check on the whole log, so any logged text containing "Exception"
        // fails the test.
        Assert.DoesNotContain("Exception", GameRun.Log);
    }

    [Fact]
    public void BalloonRisesWhileHeldAndFallsBackOnRelease()
    {
        GameRun.Launch("Splash");
        GameRun.Do("wait 20", "click MainMenu/PlayButton", "wait 5", "call GameController/GameSession GameSession.GoAway Vehicles", "wait 5");
        PathKinematics balloon = GameRun.Get<PathKinematics>("Vehicles/Balloon");
        GameRun.Do("press", "wait 0.3");
        Assert.True(balloon.pathVelocity.normalValue > 0f && !balloon.IsGrounded);
        GameRun.Do("release", "wait 1");
        Assert.True(balloon.IsGrounded);
    }

    [Fact]
    public void DebugMenuStopsTimeAndItsSliderSetsMaxSpeed()
    {
        GameRun.Launch("Splash");
        GameRun.Do("wait 20", "click MainMenu/PlayButton", "wait 5", "click DebugMenu/OpenButton", "wait 0.5");
        Transform rabbit = GameRun.Find("WokRabbit/WokJumper").transform;
        // The position is recorded before waiting one second, so it can show that stopped time
        // froze the rabbit.
        float x = rabbit.position.x;
        GameRun.Do("wait 1", "slide DebugMenu/DebugUI/SpeedSlider 50");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(x, rabbit.position.x);
        Assert.Equal(50f, GameController.Get().wokRabbit.maxSpeed);
        // The label shows the slider's value with two decimals.
        Assert.Equal("MaxSpeed:50.00", GameRun.Get<Text>("DebugMenu/DebugUI/SpeedText").text);

        GameRun.Do("click DebugMenu/DebugUI/CloseButton", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        // Once time resumes, the rabbit must have moved to a larger x.
        Assert.True(rabbit.position.x > x);
    }
}
