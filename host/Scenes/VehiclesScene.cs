using UnityEngine;
using static SceneKit;

// Scene "Vehicles": the Game scene with the four other vehicles (Wok, Balloon, DogRobot, RabbitRobot) riding the same
// terrain behind the rabbit, each with its own path components and Spine skeleton. The rabbit initialises them with
// the scene's GameController, so the session's states and the player's presses reach them.
// It needs AppModel: reached from Home with `call AppModel/SceneLoader SceneLoader.LoadSceneAsync Vehicles true`.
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
        wok.rocket = Particles(wok.gameObject, "Rocket");
        wok.verticalJetLeft = Particles(wok.gameObject, "VerticalJetLeft");
        wok.verticalJetRight = Particles(wok.gameObject, "VerticalJetRight");

        Balloon balloon = Vehicle<Balloon>(root, game, modules, 54f);
        balloon.verticalJetLeft = Particles(balloon.gameObject, "VerticalJetLeft");
        balloon.verticalJetRight = Particles(balloon.gameObject, "VerticalJetRight");

        DogRobot dog = Vehicle<DogRobot>(root, game, modules, 44f);
        dog.dustParticles = new[] { Particles(dog.gameObject, "Dust") };

        RabbitRobot robot = Vehicle<RabbitRobot>(root, game, modules, 34f);
        robot.leftJet = Particles(robot.gameObject, "LeftJet");
        robot.rightJet = Particles(robot.gameObject, "RightJet");

        game.wokRabbit.vehicles = new AbstractVehicle[] { wok, balloon, dog, robot };
    }

    // A vehicle on the first module, `along` from its start, riding at the rabbit's start speed under its gravity.
    static T Vehicle<T>(GameObject root, GameController game, TerrainModule[] modules, float along) where T : AbstractVehicle
    {
        GameObject obj = Obj(typeof(T).Name, root);
        obj.transform.position = new Vector3(along, 0f, 0f);
        PathTransform pathTransform = Add<PathTransform>(obj);
        Set(pathTransform, "path", modules[0].GetComponent<TerrainPath>());
        PathKinematics kinematics = Add<PathKinematics>(obj);
        kinematics.pathVelocity = new PathVector(game.wokRabbit.startSpeed, 0f);
        TerrainSequenceTraveler traveler = Add<TerrainSequenceTraveler>(obj);
        traveler.modules = modules;

        T vehicle = Add<T>(obj);
        vehicle.gameController = game;
        vehicle.pathTransform = pathTransform;
        vehicle.pathKinematics = kinematics;
        vehicle.terrainSequenceTraveler = traveler;
        vehicle.physicsParameters = new AbstractVehicle.PhysicsParameters { gravity = -90f, acceleration = 0f, ceiling = 20f };
        vehicle.skeletonAnimation = Add<Spine.Unity.SkeletonAnimation>(Obj("Skeleton", obj));
        return vehicle;
    }

    static ParticleSystem Particles(GameObject parent, string name)
    {
        return Add<ParticleSystem>(Obj(name, parent));
    }
}
