using UnityEngine;
using static SceneKit;

// Scene "Vehicles": the Game scene with the four other vehicles (Wok, Balloon, DogRobot, RabbitRobot) riding the same
// terrain behind the rabbit, each with its own path components and Spine skeleton. The rabbit initialises them with
// the scene's GameController, so the session's states and the player's presses reach them.
// It needs AppModel: reached from a run with `call GameController/GameSession GameSession.GoAway Vehicles`.
public static class VehiclesScene
{
    public static void Build()
    {
        GameScene.Build();
        GameController game = Engine.Find("GameController").GetComponent<GameController>();
        TerrainModule[] modules = game.wokRabbit.wokJumper.terrainSequenceTraveler.modules;
        GameObject root = Obj("Vehicles");

        Wok wok = Vehicle<Wok>(root, game, modules, 64f);
        wok.animationProps = Add<WokRabbitAnimationProps>(wok.skeletonAnimation.gameObject);
        wok.animationProps.skeletonAnimation = wok.skeletonAnimation;
        wok.rocket = GameScene.Particles(wok.gameObject, "Rocket");
        wok.verticalJetLeft = GameScene.Particles(wok.gameObject, "VerticalJetLeft");
        wok.verticalJetRight = GameScene.Particles(wok.gameObject, "VerticalJetRight");
        wok.pathKinematics.useCeiling = true;

        Balloon balloon = Vehicle<Balloon>(root, game, modules, 54f);
        balloon.verticalJetLeft = GameScene.Particles(balloon.gameObject, "VerticalJetLeft");
        balloon.verticalJetRight = GameScene.Particles(balloon.gameObject, "VerticalJetRight");
        balloon.jetpackForce = 200f;
        balloon.pathKinematics.useCeiling = true;

        DogRobot dog = Vehicle<DogRobot>(root, game, modules, 44f);
        dog.dustParticles = new[] { GameScene.Particles(dog.gameObject, "Dust") };

        RabbitRobot robot = Vehicle<RabbitRobot>(root, game, modules, 34f);
        robot.leftJet = GameScene.Particles(robot.gameObject, "LeftJet");
        robot.rightJet = GameScene.Particles(robot.gameObject, "RightJet");

        game.wokRabbit.vehicles = new AbstractVehicle[] { wok, balloon, dog, robot };
    }

    // A vehicle of the Game scene's kind, riding at the rabbit's start speed.
    static T Vehicle<T>(GameObject root, GameController game, TerrainModule[] modules, float along) where T : AbstractVehicle
    {
        T vehicle = GameScene.Vehicle<T>(root, game, modules, along);
        vehicle.pathKinematics.pathVelocity = new PathVector(game.wokRabbit.startSpeed, 0f);
        return vehicle;
    }
}
