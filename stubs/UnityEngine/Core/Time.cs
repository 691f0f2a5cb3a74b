// Stand-in for UnityEngine.Time: simulated time, 1/60 s per frame, fixed step 0.02 s, timeScale.
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, fixedTimeD, realtimeD;
        static bool inFixed;
        static float scale = 1f;
        static int frames;

        /// <summary>
        /// Each frame lasts a fixed Engine.FrameTime; Unity measures real frame time.
        /// </summary>
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : Engine.FrameTime * scale; } }
        /// <summary>
        /// This is the same as deltaTime; Unity smooths it over frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static int frameCount { get { return frames; } }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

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
            timeD = fixedTimeD = realtimeD = 0; frames = 0; scale = 1f; inFixed = false; fixedDeltaTime = 0.02f;
        }
    }
}
