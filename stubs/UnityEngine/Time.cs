// Stand-in for Unity's Time: the frame clock, advanced by StandIn.RunFrame.
namespace UnityEngine
{
    public sealed class Time
    {
        private static float s_timeScale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * s_timeScale;
            unscaledTime += seconds;
            time += deltaTime;
            // This advances by the frame's seconds, whereas Unity's realtimeSinceStartup follows
            // wall-clock time apart from frames.
            realtimeSinceStartup += seconds;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            s_timeScale = 1f;
        }
    }
}
