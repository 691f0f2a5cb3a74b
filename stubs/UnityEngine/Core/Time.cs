// Stand-in for UnityEngine.Time: simulated time, 1/60 s per frame, fixed step 0.02 s, timeScale.
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, fixedTimeD, realtimeD, levelLoadTime;
        static bool inFixed;
        static float scale = 1f;
        static int frames;

        public static float deltaTime { get { return inFixed ? fixedDeltaTime : Engine.FrameTime * scale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static float fixedTime { get { return (float)fixedTimeD; } }
        public static float unscaledTime { get { return (float)realtimeD; } }
        public static float realtimeSinceStartup { get { return (float)realtimeD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
        public static int frameCount { get { return frames; } }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void BeginFrame()
        {
            frames++;
            timeD += Engine.FrameTime * scale;
            realtimeD += Engine.FrameTime;
        }
        internal static void BeginFixed() { inFixed = true; fixedTimeD += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
        internal static void Reset()
        {
            timeD = fixedTimeD = realtimeD = levelLoadTime = 0; frames = 0; scale = 1f; inFixed = false; fixedDeltaTime = 0.02f;
        }
    }
}
