// Stand-in for UnityEngine.Input (legacy input manager), fed each frame by the start program through InputState.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return InputState.Held(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return InputState.mouse; } }
        public static string inputString { get { return InputState.TypedThisFrame; } }
        /// <summary>
        /// An axis never set through InputState gives 0 here, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return InputState.Axis(axisName); }
    }
}

namespace StandIn
{
    /// <summary>The start program's side of legacy input: keys, mouse, typed text and axes per frame.</summary>
    public static class InputState
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        static string typed = "";
        static int typedFrame = -1;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) held.Add(key); else held.Remove(key);
        }
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>Text typed this frame (Input.inputString; "\b" is backspace, "\n" enter).</summary>
        public static void Type(string text)
        {
            if (typedFrame != Time.frameCount) typed = "";
            typed += text;
            typedFrame = Time.frameCount;
        }
        internal static string TypedThisFrame { get { return typedFrame == Time.frameCount ? typed : ""; } }

        internal static bool Held(KeyCode key) { return held.Contains(key); }
        internal static float Axis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        public static KeyCode Parse(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Replace(" ", "").ToLowerInvariant();
            if (n == "enter") return KeyCode.Return;
            if (n == "esc") return KeyCode.Escape;
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            KeyCode k;
            if (Enum.TryParse(n, true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void Reset() { held.Clear(); axes.Clear(); mouse = Vector3.zero; typed = ""; typedFrame = -1; }
    }
}
