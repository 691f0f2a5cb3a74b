// Stand-in for Unity's immediate-mode GUI (IMGUI): GUI (groups, labels, text fields, buttons, enabled), GUIStyle, GUISkin.
// Nothing is drawn; each control of an OnGUI pass is counted and handed to StandIn.GuiState, which prints shown texts
// and applies the start program's clicks and typing.
using System;
using StandIn;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Controls drawn while false show greyed out and take no clicks or typing.</summary>
        public static bool enabled = true;

        /// <summary>A group only offsets and clips the controls inside it; there is no drawing here.</summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }

        public static void Label(Rect position, string text, GUIStyle style) { GuiState.Label(text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return GuiState.TextField(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return GuiState.Button(text); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return GuiState.Button(image != null ? image.name : ""); }
    }

    /// <summary>How a control looks (font, colours, background); the look is not drawn here.</summary>
    [Serializable]
    public sealed class GUIStyle { }

    /// <summary>A set of GUIStyles for the IMGUI controls.</summary>
    public sealed class GUISkin : ScriptableObject { }
}
