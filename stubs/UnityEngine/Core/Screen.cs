// Stand-in for UnityEngine.Screen, Resolution, QualitySettings and Cursor: plain settings, no window.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            Make(1024, 768), Make(1280, 720), Make(1280, 1024), Make(1366, 768), Make(1600, 900), Make(1920, 1080)
        };
        static Resolution Make(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

        static int w, h;
        static bool full;
        static Screen() { Reset(); }
        internal static void Reset() { w = 1920; h = 1080; full = true; }

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        /// <summary>
        /// This is a fixed list of six 60 Hz modes; Unity reports the display's own modes.
        /// </summary>
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }
        public static bool fullScreen { get { return full; } set { full = value; } }
        [System.Obsolete] public static bool lockCursor { get { return Cursor.lockState == CursorLockMode.Locked; } set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; } }
        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // No window changes and preferredRefreshRate is ignored, unlike Unity.
            w = width; h = height; full = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// The level is clamped to 0..3 and applyExpensiveChanges is ignored; Unity's range follows
        /// the project's quality levels.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, 3); }
        internal static void Reset() { level = 3; }
    }

    public enum CursorLockMode { None = 0, Locked = 1 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
