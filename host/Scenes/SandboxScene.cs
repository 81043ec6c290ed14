/*
 * Builds a test scene that sets up many tool components side by side, each group wired only to
 * objects this method creates. The prefab templates come first under an inactive root and are
 * reused later by the pool, the hills generator, the coins explosion and the persistent object
 * loader. Small helpers create mesh renderers with set bounds, state machine states, language
 * entries and trophies. BuildEmpty builds the minimal scene with one EmptyScene component.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

// The developer's test scene: each tool component set up as its comments and fields say.
public static class SandboxScene
{
    public static void Build()
    {
        // Prefabs: templates under an inactive root, so only their clones run.
        GameObject prefabs = Obj("Prefabs", null, false);
        // The ball and cube stay plain objects; they are used only as pool templates below.
        GameObject ball = Obj("Ball", prefabs);
        GameObject cube = Obj("Cube", prefabs);
        // Hill and tree differ only in their renderer bounds: both are centred on the origin, the
        // hill 30 by 10 and the tree 30 by 20.
        GameObject hill = Visual(Obj("Hill", prefabs), Vector3.zero, new Vector3(30, 10, 1));
        GameObject tree = Visual(Obj("Tree", prefabs), Vector3.zero, new Vector3(30, 20, 1));
        GameObject coin = Obj("Coin", prefabs);
        GameObject persistent = Obj("PersistentObject", prefabs);
        // The persistent template carries DontDestroy, and PersistentObjectLoader receives it
        // further down.
        Add<DontDestroy>(persistent);

        // Multiton: two instances keyed by their object names.
        Add<MultiX>(Obj("MultiX")).id = "multi-x";
        Add<MultiX>(Obj("MultiY")).id = "multi-y";
        GameObject multiton = Obj("Multiton");
        MultitonUI multitonUI = Add<MultitonUI>(multiton);
        // Each button's click calls the MultitonUI method of the same name.
        Button(multiton, "X1", multitonUI.X1);
        Button(multiton, "X2", multitonUI.X2);
        Button(multiton, "Y", multitonUI.Y);

        // Events: a handler subscribed to a source, and buttons to destroy either side.
        EventsSource source = Add<EventsSource>(Obj("EventsSource"));
        EventsHandler handler = Add<EventsHandler>(Obj("EventsHandler"));
        // The handler is given its source before the test UI's buttons can destroy either one.
        handler.source = source;
        GameObject testUI = Obj("TestUI");
        TestUIController testUIController = Add<TestUIController>(testUI);
        testUIController.eventsSource = source;
        testUIController.eventsHandler = handler;
        Button(testUI, "Do", testUIController.OnDoButtonClick);
        Button(testUI, "DestroySource", testUIController.OnDestroySourceButtonClick);
        Button(testUI, "DestroyHandler", testUIController.OnDestroyHandlerButtonClick);

        // Pool: two prefabs, four clones, filled and drained in cycles.
        GameObject pool = Obj("Pool");
        PoolMono poolMono = Add<PoolMono>(pool);
        // Two templates and a total of four clones.
        poolMono.prefabs = new[] { ball, cube };
        poolMono.totalClones = 4;
        Add<PoolTest>(pool).pool = poolMono;

        StringEnumExample stringEnum = Add<StringEnumExample>(Obj("StringEnum"));
        stringEnum.stringEnum1 = new AStringEnum("One");
        stringEnum.stringEnum2 = new AStringEnum("Two");
        stringEnum.stringEnums = List(new AStringEnum("Three"), new AStringEnum("Four"));

        // Swipe: the angle goes to the reader's text.
        GameObject swipe = Obj("Swipe");
        SwipeReader reader = Add<SwipeReader>(Label(swipe, "Angle").gameObject);
        Swipe swipeComponent = Add<Swipe>(swipe);
        // OnSwipe is given a fresh SwipeEvent here, so the listener can be added to it; each swipe
        // angle then reaches the reader on the Angle label.
        swipeComponent.OnSwipe = new Swipe.SwipeEvent();
        swipeComponent.OnSwipe.AddListener(reader.SetEulerAngle);

        // A terrain path with a tester, a rider and a camera following the rider.
        GameObject terrain = Obj("Terrain");
        // Five vertices 20 apart along x, with heights 0, 5, 0, -5 and 0, forming a single wave
        // from x 0 to 80.
        Add<Ferr2D_Path>(terrain).pathVerts = List(new Vector2(0, 0), new Vector2(20, 5), new Vector2(40, 0), new Vector2(60, -5), new Vector2(80, 0));
        Ferr2DT_PathTerrain pathTerrain = Add<Ferr2DT_PathTerrain>(terrain);
        pathTerrain.smoothPath = true;
        pathTerrain.fill = Ferr2DT_FillMode.None;
        TerrainPath terrainPath = Add<TerrainPath>(terrain);
        GameObject tester = Obj("PathTester");
        // The tester starts at (20, 8), three units above the vertex at (20, 5).
        tester.transform.position = new Vector3(20, 8, 0);
        Add<PathPositionTester>(tester).path = terrainPath;
        GameObject rider = Obj("Rider");
        PathTransform riderPath = Add<PathTransform>(rider);
        Set(riderPath, "path", terrainPath);
        // The rider's path and position are set through Set by field name; it starts at path
        // position (10, 1), and the camera keeps an offset of (5, 2) from it.
        Set(riderPath, "pathPosition", new PathVector(10, 1));
        GameObject pathCamera = Obj("PathCamera");
        pathCamera.transform.position = new Vector3(0, 0, -10);
        PathCamera camera = Add<PathCamera>(pathCamera);
        camera.target = riderPath;
        camera.offset = new PathVector(5, 2);

        // Geometry tools: mesh objects whose visible part is off their pivot.
        GameObject meshes = Obj("Meshes");
        GameObject rock = Obj("Rock", meshes);
        rock.transform.position = new Vector3(2, 0, 0);
        // The rock's pivot is at x 2 while its visual is centred at (5, 1, 0) relative to the
        // child, so the visible part is off the pivot; the bush's visual starts inactive.
        Visual(Obj("Visual", rock), new Vector3(5, 1, 0), new Vector3(4, 2, 2));
        GameObject bush = Obj("Bush", meshes);
        Visual(Obj("Visual", bush, false), new Vector3(-3, 2, 0), new Vector3(2, 2, 2));
        Add<MeshAligner>(meshes).meshObjects = new[] { rock.transform, bush.transform };
        Add<SizeCalculator>(meshes).target = meshes.transform;
        Mesh mesh = new Mesh();
        mesh.name = "Quad";
        Vector3 front = new Vector3(0, 0, 1);
        mesh.normals = new[] { front, front, front, front };
        // Indices 0, 1, 2 and 2, 3, 0 make two triangles that share the 0 to 2 edge, forming one
        // quad out of four vertices.
        mesh.SetTriangles(new[] { 0, 1, 2, 2, 3, 0 }, 0);
        Add<ReverseNormals>(meshes).mesh = mesh;

        // A runner moving right and the row of hills and trees kept around it.
        GameObject runner = Obj("Runner");
        KinematicObject kinematic = Add<KinematicObject>(runner);
        // The runner moves 10 units per step of its speed along x only, and the generator keeps
        // hills and trees around its transform.
        kinematic.speed = new Vector3(10, 0, 0);
        GameObject hObjects = Obj("HObjects");
        HObjectsFactory factory = Add<HObjectsFactory>(hObjects);
        factory.samples = new[] { hill, tree };
        HObjectsGenerator generator = Add<HObjectsGenerator>(hObjects);
        generator.factory = factory;
        generator.target = runner.transform;
        // The hill is both one of the factory's samples and the generator's reference object.
        generator.objectSample = hill.transform;

        // Animators and a pager of three pages.
        Add<Rotate>(Obj("Rotator"));
        Add<SineAnimator>(Obj("Sine"));
        Add<ScaleAnimator>(Obj("Scale")).animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        GameObject pager = Obj("Pager");
        Pager pagerComponent = Add<Pager>(pager);
        // The pager holds three label objects, in page order.
        pagerComponent.pages = List(Label(pager, "Page1", "one").gameObject, Label(pager, "Page2", "two").gameObject, Label(pager, "Page3", "three").gameObject);

        // The state machine variant: Idle -> Walk -> Run -> Idle by auto-transitions; Run goes only to Idle.
        GameObject machine = Obj("StateMachine");
        SandboxStateMachine stateMachine = Add<SandboxStateMachine>(machine);
        // The states go into the machine's states field through Set; the State helper also adds
        // each state to the machine's object and sets it as owner.
        Set(stateMachine, "states", List(
            State(stateMachine, "Idle", 1f, "Walk"),
            State(stateMachine, "Walk", 1f, "Run"),
            State(stateMachine, "Run", 1f, "Idle", "Idle")));

        GameObject reporter = Obj("Reporter");
        Add<Reporter>(reporter);
        Add<ReporterGUI>(reporter);

        // Each entry lists its texts in the fixed order English, Spanish, Portuguese, French.
        Add<LanguageManager>(Obj("Language")).texts = new[]
        {
            LanguageText("hello", "Hello", "Hola", "Olá", "Bonjour"),
            LanguageText("play", "Play", "Jugar", "Jogar", "Jouer"),
        };

        // The device has a pad connected; the inputs are set up for it.
        Input.SetJoystickNames("Controller (XBOX 360 For Windows)");
        // The pad name is set first, and then SetupInputs is called.
        JoystickHelper.SetupInputs();

        // Trophies saved through PersistentData.
        GameObject trophies = Obj("Trophies");
        // Places 1, 2 and 3 give the descriptions Finish 1 through Finish 3 and Finished 1 through
        // Finished 3.
        Add<TrophiesModel>(trophies).trophyModels = List(Trophy("Gold", 1), Trophy("Silver", 2), Trophy("Bronze", 3));
        Add<PersistentData>(trophies).dataFileName = "trophies.dat";
        Add<PersistentDataController>(trophies);

        GameObject explosion = Obj("CoinsExplosion");
        CoinsExplosion coinsExplosion = Add<CoinsExplosion>(explosion);
        coinsExplosion.coinsPoolInfo = new PoolInfo_(5, coin);
        coinsExplosion.coinIcon = Add<RectTransform>(Obj("CoinIcon", explosion));
        coinsExplosion.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);

        Add<DontDestroy>(Obj("DontDestroy"));
        Add<PersistentObjectLoader>(Obj("PersistentLoader")).prefab = persistent;

        GameObject trophyTest = Obj("TrophyTest");
        // The earned trophy UI starts inactive and is handed to the test component as its TestMe
        // object.
        GameObject earned = Obj("EarnedTrophy", trophyTest, false);
        EarnedTrophyUI earnedUI = Add<EarnedTrophyUI>(earned);
        earnedUI.levelText = Label(earned, "Level");
        earnedUI.rewardText = Label(earned, "Reward");
        earnedUI.descriptionText = Label(earned, "Description");
        Add<TestErnedTrophy>(trophyTest).TestMe = earned;

        GameObject mecanim = Obj("Mecanim");
        // The Animator is added to the same object and given straight to MecanimTest.
        Add<MecanimTest>(mecanim).animator = Add<Animator>(mecanim);
    }

    // The scene that only goes on to Game.
    public static void BuildEmpty()
    {
        Add<EmptyScene>(Obj("EmptyScene"));
    }

    static GameObject Visual(GameObject obj, Vector3 center, Vector3 size)
    {
        // The renderer's bounds are set directly; the same object is returned so calls can be
        // nested.
        Add<MeshRenderer>(obj).bounds = new Bounds(center, size);
        return obj;
    }

    static SandboxState State(SandboxStateMachine machine, string id, float duration, string next, params string[] allowed)
    {
        SandboxState state = Add<SandboxState>(machine.gameObject);
        state.Owner = machine;
        state.id = id;
        state.enableAutoTransition = true;
        state.stateDuration = duration;
        state.autoTransitionTarget = next;
        // Constraints are on only when allowed names are passed: Idle and Walk have none and may
        // move anywhere, while Run's list holds just Idle.
        state.useTransitionConstraints = allowed.Length > 0;
        state.transitionConstraints = new List<string>(allowed);
        return state;
    }

    static LanguageManager.Text LanguageText(string key, string english, string spanish, string portuguese, string french)
    {
        // The arguments map in order to the English, Spanish, Portuguese and French fields.
        return new LanguageManager.Text { key = key, english = english, spanish = spanish, portuguese = portuguese, french = french };
    }

    static TrophyModel Trophy(string name, int place)
    {
        // Trophy("Silver", 2) gives placeToReach 2, the description "Finish 2" before it is earned
        // and "Finished 2" after.
        return new TrophyModel { name = name, placeToReach = place, notEarnedDescription = "Finish " + place, earnedDescription = "Finished " + place };
    }
}

// The script a project adds to give the generic state machine its state type (Unity adds no generic components).
public class SandboxStateMachine : MonoStateMachine_<string, SandboxState, SandboxStateMachine>
{
}

/// <summary>
/// The state type that closes the generic MonoState_ over string ids, matching the machine above.
/// </summary>
public class SandboxState : MonoState_<string, SandboxState, SandboxStateMachine>
{
}
