using UnityEngine;

// The scene registry: one builder a scene, each in its own file of this folder.
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Splash", SplashScene.Build);
        Engine.RegisterScene("Intro", IntroScene.Build);
        Engine.RegisterScene("Home", HomeScene.Build);
        Engine.RegisterScene("Sandbox", SandboxScene.Build);
        Engine.RegisterScene("Empty", SandboxScene.BuildEmpty);
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.RegisterScene("Vehicles", VehiclesScene.Build);
    }
}
