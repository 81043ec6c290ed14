using UnityEngine;

// The scene registry: one builder a scene, each in its own file of this folder.
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Splash", () => { });
    }
}
