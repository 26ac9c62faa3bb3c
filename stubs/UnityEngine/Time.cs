// Stand-in for the Unity engine (UnityEngine): Time, the simulated clock advanced by Engine.Frame(). Draws nothing.
namespace UnityEngine
{
    /// <summary>Simulated game clock; every frame lasts Engine.FrameTime unscaled seconds.</summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static bool s_InFixedStep;
        private static float s_DeltaTime = 1f / 60f;
        private static float s_TimeScale = 1f;
        private static int s_FrameCount;

        /// <summary>Scaled seconds the current frame lasts.</summary>
        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        /// <summary>Set each frame to Engine.FrameTime * timeScale (FixedUpdate runs once per frame).</summary>
        public static float fixedDeltaTime { get; set; } = 1f / 60f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>Frames begun since Engine.Reset (1 during the first frame).</summary>
        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        /// <summary>Simulated unscaled seconds since Engine.Reset (not the wall clock).</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }

        internal static void ResetClock()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_DeltaTime = Engine.FrameTime;
            fixedDeltaTime = Engine.FrameTime;
            s_InFixedStep = false;
        }

        internal static void BeginFrame(float a_FrameTime)
        {
            s_FrameCount++;
            s_DeltaTime = a_FrameTime * s_TimeScale;
            fixedDeltaTime = a_FrameTime * s_TimeScale;
        }

        internal static void EndFrame(float a_FrameTime)
        {
            s_Time += s_DeltaTime;
            s_UnscaledTime += a_FrameTime;
        }
    }
}
