// Stand-in for the Unity engine: Time (a fixed 1/30 s step per frame, not the wall clock).
namespace UnityEngine
{
    public class Time
    {
        internal const float Step = 1f / 30f;
        internal static double s_Time;
        internal static double s_RealTime;
        internal static double s_LevelLoadTime;
        internal static int s_FrameCount;
        private static float s_TimeScale = 1f;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return Step * s_TimeScale; } }
        public static float smoothDeltaTime { get { return Step * s_TimeScale; } }
        /// <summary>
        /// Always 0.02 here and cannot be assigned, while in Unity 0.02 is only the starting value
        /// and scripts may set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static float realtimeSinceStartup { get { return (float)s_RealTime; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        internal static void Advance()
        {
            s_Time += Step * s_TimeScale;
            s_RealTime += Step;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = s_RealTime = s_LevelLoadTime = 0.0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
