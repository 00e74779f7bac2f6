// Stand-in for UnityEngine.Time (plain replacement of the Unity engine, see README).
// The host's frame step sets the delta time; deltaTime and time follow timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void ResetTime()
        {
            deltaTime = 0f;
            time = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
