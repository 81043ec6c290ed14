using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Scene "Game": one run. The controllers and models (GameController, GameSession, PlayerInput, GameVars, PowerUpsModel),
// the rabbit, the camera, the in-game controllers, the terrain (GameTerrain.cs) and the items (GameItems.cs).
// The run's screens and sounds are in GameScreens.cs.
public static partial class GameScene
{
    public static void Build()
    {
        GameObject controllerObject = Obj("GameController");
        GameController game = Add<GameController>(controllerObject);
        game.gameSession = Session(Obj("GameSession", controllerObject));
        game.playerInput = Add<PlayerInput>(Obj("PlayerInput", controllerObject));
        game.powerUpsModel = PowerUps(Obj("PowerUpsModel", controllerObject));
        Add<PowerUpsModelController>(game.powerUpsModel.gameObject).gameController = game;

        TerrainModule[] modules = BuildTerrain();
        game.wokRabbit = Rabbit(game, modules);
        game.itemsModel = BuildItems(game, modules);

        GameObject varsObject = Obj("GameVars", controllerObject);
        game.gameVars = Add<GameVars>(varsObject);
        game.gameVars.AchievementsThisRun = new List<AchievementNewModel>();
        Add<GameVars_WokRabbitObserver>(varsObject).wokRabbit = game.wokRabbit;
        Add<GameVarsController>(varsObject).gameController = game;
        Add<GameAppVarsController>(varsObject).gameModel = game;

        Add<TimeManagerController>(Obj("TimeManagerController", controllerObject)).gameModel = game;
        Add<AchievementsController_InGame>(Obj("AchievementsController_InGame", controllerObject)).gameModel = game;

        BuildCamera(game);
        BuildCoinsExplosion(game);
        BuildScreens(game);
        BuildSounds(game);

        SegmentDebugText debugText = Add<SegmentDebugText>(Obj("SegmentDebugText"));
        Add<Text>(debugText.gameObject);
        debugText.gameModel = game;
        debugText.mainTraveler = game.wokRabbit.wokJumper.terrainSequenceTraveler;
        GameDebugMenu.Build(game);
    }

    // A state per GameStateID. The first listed starts when the session wakes, before anything watches it: Paused,
    // which GameController leaves for FTUE, the start power-up offer or Ready. Tutorial, offers, resume and
    // out-of-fuel states end by themselves; a defeat ends when the rabbit lies on the ground.
    static GameSession Session(GameObject obj)
    {
        GameSession session = Add<GameSession>(obj);
        Set(session, "states", new List<GameState>
        {
            State(obj, GameStateID.Paused),
            State(obj, GameStateID.PromptingStartPowerUp, GameStateID.Ready, 5f, UpdateMode.Unscaled),
            State(obj, GameStateID.FTUE, GameStateID.Ready, 3f, UpdateMode.Unscaled),
            State(obj, GameStateID.Ready),
            State(obj, GameStateID.Playing),
            State(obj, GameStateID.Resuming, GameStateID.Playing, 1f, UpdateMode.Unscaled),
            State(obj, GameStateID.BeingDefeated),
            State(obj, GameStateID.PromptingContinue, GameStateID.Lost, 5f, UpdateMode.Unscaled),
            State(obj, GameStateID.OutOfFuel, GameStateID.Lost, 2f, UpdateMode.Normal),
            State(obj, GameStateID.Lost),
            State(obj, GameStateID.ResultScreen),
            State(obj, GameStateID.Resetting),
            State(obj, GameStateID.GoingAway),
        });
        return session;
    }

    static GameState State(GameObject obj, GameStateID id)
    {
        GameState state = Add<GameState>(obj);
        state.id = id;
        return state;
    }

    static GameState State(GameObject obj, GameStateID id, GameStateID next, float duration, UpdateMode mode)
    {
        GameState state = State(obj, id);
        state.enableAutoTransition = true;
        state.autoTransitionTarget = next;
        state.stateDuration = duration;
        state.updateMode = mode;
        return state;
    }

    // A state per PowerUpID; each power-up goes back to NoPowerUp after its duration (the store's upgrade sets it).
    static PowerUpsModel PowerUps(GameObject obj)
    {
        PowerUpsModel model = Add<PowerUpsModel>(obj);
        List<PowerUp> states = new List<PowerUp>();
        foreach (PowerUpID id in new[] { PowerUpID.NoPowerUp, PowerUpID.GlidingWok, PowerUpID.Invincibility,
            PowerUpID.EnemiesFreezer, PowerUpID.TimeAcceleration, PowerUpID.TimeDeceleration })
        {
            PowerUp state = Add<PowerUp>(obj);
            state.id = id;
            if (id != PowerUpID.NoPowerUp)
            {
                state.enableAutoTransition = true;
                state.autoTransitionTarget = PowerUpID.NoPowerUp;
                state.stateDuration = 5f;
            }
            states.Add(state);
        }
        states[4].TargetTimeScale = 1.5f;
        states[5].TargetTimeScale = 0.6f;
        Set(model, "states", states);
        return model;
    }

    // The rabbit: WokRabbit on the root, the vehicle (WokJumper and its path components, trigger collider) on a child,
    // with the Spine skeleton, the jets and power-up particles and the shields under it.
    static WokRabbit Rabbit(GameController game, TerrainModule[] modules)
    {
        GameObject root = Obj("WokRabbit");
        WokRabbit rabbit = Add<WokRabbit>(root);
        rabbit.startSpeed = 20f;
        rabbit.maxSpeed = 35f;
        rabbit.maxSpeedTime = 60f;

        // Starts 74.1 along the first module, the distance GameVarsController counts from.
        WokJumper jumper = Vehicle<WokJumper>(root, game, modules, 74.1f);
        GameObject obj = jumper.gameObject;
        CircleCollider2D collider = Add<CircleCollider2D>(obj);
        collider.isTrigger = true;
        collider.radius = 1.5f;
        jumper.animationProps = Add<WokRabbitAnimationProps>(jumper.skeletonAnimation.gameObject);
        jumper.animationProps.skeletonAnimation = jumper.skeletonAnimation;
        jumper.rocket = Particles(obj, "Rocket");
        jumper.verticalJetLeft = Particles(obj, "VerticalJetLeft");
        jumper.verticalJetRight = Particles(obj, "VerticalJetRight");
        jumper.freezeParticles = Particles(obj, "FreezeParticles");
        jumper.invincibleParticles = Particles(obj, "InvincibleParticles");
        jumper.accelerationParticles = Particles(obj, "AccelerationParticles");
        jumper.decelerationParticles = Particles(obj, "DecelerationParticles");
        jumper.invincibilityShield = Obj("InvincibilityShield", obj, false);
        jumper.accelerationShield = Obj("AccelerationShield", obj, false);
        jumper.decelerationShield = Obj("DecelerationShield", obj, false);
        jumper.freezeTint = new Color(0.6f, 0.8f, 1f, 1f);
        jumper.freezeBlack = new Color(0f, 0f, 0.2f, 0f);

        rabbit.wokJumper = jumper;
        return rabbit;
    }

    // A vehicle on the first module, `along` from its start, with its path components and Spine skeleton, under gravity.
    internal static T Vehicle<T>(GameObject parent, GameController game, TerrainModule[] modules, float along) where T : AbstractVehicle
    {
        GameObject obj = Obj(typeof(T).Name, parent);
        obj.transform.position = new Vector3(along, 0f, 0f);
        PathTransform pathTransform = Add<PathTransform>(obj);
        Set(pathTransform, "path", modules[0].GetComponent<TerrainPath>());
        PathKinematics kinematics = Add<PathKinematics>(obj);
        TerrainSequenceTraveler traveler = Add<TerrainSequenceTraveler>(obj);
        traveler.modules = modules;

        T vehicle = Add<T>(obj);
        vehicle.pathTransform = pathTransform;
        vehicle.pathKinematics = kinematics;
        vehicle.terrainSequenceTraveler = traveler;
        vehicle.physicsParameters = new AbstractVehicle.PhysicsParameters { gravity = -90f, acceleration = 0f, ceiling = 20f };
        vehicle.skeletonAnimation = Add<Spine.Unity.SkeletonAnimation>(Obj("Skeleton", obj));
        return vehicle;
    }

    internal static ParticleSystem Particles(GameObject parent, string name)
    {
        return Add<ParticleSystem>(Obj(name, parent));
    }

    static void BuildCamera(GameController game)
    {
        GameObject obj = Obj("Camera");
        obj.tag = "MainCamera";
        obj.transform.position = new Vector3(74.1f, 0f, -20f);
        WokRabbitCamera follow = Add<WokRabbitCamera>(obj);
        follow.cam = Add<Camera>(obj);
        follow.gameModel = game;
        follow.target = game.wokRabbit.wokJumper.pathKinematics;
        follow.DistanceFromEdge = 0.6f;
        follow.VerticalOffset = 0.3f;
    }

    // The coins flying to the HUD's coin counter when grabbed or paid by an enemy.
    static void BuildCoinsExplosion(GameController game)
    {
        GameObject obj = Obj("CoinsExplosion");
        GameObject coin = Obj("ExplosionCoin", obj, false);
        CoinsExplosion explosion = Add<CoinsExplosion>(obj);
        explosion.coinsPoolInfo = new PoolInfo_(20, coin);
        explosion.coinIcon = Obj("CoinIcon", obj).AddComponent<RectTransform>();
        explosion.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        Add<CoinsExplosionController>(obj).gameModel = game;
    }
}
