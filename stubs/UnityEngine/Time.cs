// Stand-in for UnityEngine.Time: a fixed 1/60 s frame; timeScale scales deltaTime and time. The engine advances it.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Frame = 1f / 60f;
        static float scale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; deltaTime = Frame * scale; smoothDeltaTime = deltaTime; }
        }

        internal static void Restart()
        {
            scale = 1f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            unscaledDeltaTime = Frame;
            deltaTime = Frame;
            smoothDeltaTime = Frame;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance()
        {
            unscaledDeltaTime = Frame;
            deltaTime = Frame * scale;
            // No smoothing over frames here, unlike Unity's smoothDeltaTime.
            smoothDeltaTime = deltaTime;
            time += deltaTime;
            unscaledTime += Frame;
            // Advances by the fixed frame, not by the wall clock as in Unity.
            realtimeSinceStartup += Frame;
            frameCount++;
        }

        static Time() { Restart(); }
    }
}
