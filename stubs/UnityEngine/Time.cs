// Stand-in for the Unity engine: Time, simulated time that Engine.Step advances.
namespace UnityEngine
{
    /// <summary>Simulated time: each Engine.Step advances it by its delta (scaled by timeScale).</summary>
    public static class Time
    {
        private static float scale = 1f;
        private static float levelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }

        public static float timeSinceLevelLoad
        {
            get { return time - levelLoadTime; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            // realtimeSinceStartup grows only by the simulated step deltas in this stub, unlike
            // Unity, where it follows the real clock.
            realtimeSinceStartup += delta;
            deltaTime = delta * scale;
            time += deltaTime;
        }

        internal static void OnLevelLoaded()
        {
            levelLoadTime = time;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            scale = 1f;
            levelLoadTime = 0f;
        }
    }
}
