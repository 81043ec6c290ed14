/*
 * Builds the Intro scene: a HomeLoader whose Go button starts the next scene, and the intro
 * animation controller with its skeleton and three sounds, each with its time.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The Intro scene: the rabbit's intro animation with its sounds, and HomeLoader loading Home behind it.
public static class IntroScene
{
    public static void Build()
    {
        GameObject canvas = Obj("Canvas");

        HomeLoader loader = Add<HomeLoader>(Obj("HomeLoader"));
        // The loader gets the button twice, once as its object and once as its selectable Button.
        Button go = Button(canvas, "GoButton", loader.StartScene);
        Label(go.gameObject, "Text", "Go");
        loader.GoButton = go.gameObject;
        loader.GoButtonSelector = go;

        GameObject intro = Obj("IntroAnimation");
        IntroAnimationController animation = Add<IntroAnimationController>(intro);
        animation.wokRabbitSkeleton = Add<SkeletonAnimation>(Obj("WokRabbit", intro));
        // The sound times rise in order: 0.5, 2 and 3.5.
        animation.soundTimes = new List<IntroAnimationController.SoundTime>
        {
            Sound(intro, "WokSound", 0.5f),
            Sound(intro, "JumpSound", 2f),
            Sound(intro, "LandSound", 3.5f),
        };
    }

    /// <summary>
    /// Each sound is a child AudioSource, and no clip is set here.
    /// </summary>
    static IntroAnimationController.SoundTime Sound(GameObject parent, string name, float time)
    {
        IntroAnimationController.SoundTime sound = new IntroAnimationController.SoundTime();
        sound.source = Add<AudioSource>(Obj(name, parent));
        sound.time = time;
        return sound;
    }
}
