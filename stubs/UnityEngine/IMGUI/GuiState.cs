// Stand-in for the player's side of Unity's IMGUI: the start program's clicks, focus and typing reach the controls
// of the OnGUI pass here, and each label's and text field's shown text is printed.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static class GuiState
    {
        class Control { public MonoBehaviour owner; public Object source; public int pass; public string text; public string label; public bool enabled; }

        static readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();
        static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
        static readonly List<string> clicks = new List<string>();
        static readonly Dictionary<int, string> typing = new Dictionary<int, string>();
        static int focus = -1;
        static int pass;
        static bool hooked;

        static GuiState() { Engine.Resetting += Clear; }

        /// <summary>A click on the next GUI.Button drawn with this label (or texture name).</summary>
        public static void PressButton(string labelOrTextureName) { Hook(); clicks.Add(labelOrTextureName); }

        /// <summary>Gives keyboard focus to text field n (numbered in drawing order within a pass, from 0; -1 none);
        /// the focus ends at the end of a pass that does not draw field n.</summary>
        public static void Focus(int n) { Hook(); focus = n; }

        /// <summary>Characters typed into the focused field, applied when it is next drawn ("\b" deletes one).</summary>
        public static void Type(string text)
        {
            Hook();
            if (focus < 0 || string.IsNullOrEmpty(text)) return;
            string queued;
            typing.TryGetValue(focus, out queued);
            typing[focus] = queued + text;
        }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.BeforeGUI += BeginPass;
            Engine.AfterGUI += EndPass;
        }

        static void Clear()
        {
            controls.Clear(); counts.Clear(); clicks.Clear(); typing.Clear();
            focus = -1; pass = 0; hooked = false;
            GUI.enabled = true;
        }

        static void BeginPass()
        {
            pass++;
            counts.Clear();
            GUI.enabled = true;
        }

        /// <summary>Immediate mode: a control not drawn in this pass is gone from the screen, a focused field too.</summary>
        static void EndPass()
        {
            foreach (KeyValuePair<string, Control> entry in new List<KeyValuePair<string, Control>>(controls))
            {
                Control c = entry.Value;
                if (!ReferenceEquals(c.owner, null) && c.owner == null) { controls.Remove(entry.Key); continue; }
                if (c.pass == pass) continue;
                if (!string.IsNullOrEmpty(c.text)) Engine.ShowText(c.source, "");
                c.text = null;
                c.label = null;
            }
            int fields;
            counts.TryGetValue("field", out fields);
            foreach (int n in new List<int>(typing.Keys))
                if (n >= fields) { typing.Remove(n); Engine.Print("gui: no text field " + n + "; typing dropped"); }
            if (focus >= fields) focus = -1;
        }

        static Control Next(string kind, out int index)
        {
            Hook();
            counts.TryGetValue(kind, out index);
            counts[kind] = index + 1;
            MonoBehaviour owner = Engine.Current;
            string key = (ReferenceEquals(owner, null) ? 0 : owner.GetInstanceID()) + "/" + kind + "/" + index;
            Control c;
            if (!controls.TryGetValue(key, out c))
            {
                string name = (ReferenceEquals(owner, null) ? "" : Engine.PathOf(owner) + "/") + "GUI " + kind + " " + index;
                controls[key] = c = new Control { owner = owner, source = new Object { name = name } };
            }
            c.pass = pass;
            return c;
        }

        internal static void Label(string text)
        {
            int index;
            Control c = Next("label", out index);
            c.text = text ?? "";
            Engine.ShowText(c.source, c.text);
        }

        internal static string TextField(string text)
        {
            int index;
            Control c = Next("field", out index);
            c.text = text ?? "";
            Engine.ShowText(c.source, c.text);
            string typed;
            if (!typing.TryGetValue(index, out typed)) return c.text;
            typing.Remove(index);
            if (!GUI.enabled) { Engine.Print("gui: field " + index + " is disabled"); return c.text; }
            string result = c.text;
            foreach (char ch in typed)
            {
                if (ch == '\b') { if (result.Length > 0) result = result.Substring(0, result.Length - 1); }
                else if (ch != '\n' && ch != '\r') result += ch;
            }
            return result;
        }

        internal static bool Button(string label)
        {
            int index;
            Control c = Next("button", out index);
            bool enabled = GUI.enabled;
            if (c.label != label || c.enabled != enabled) Engine.Print("gui: button '" + label + "' " + (enabled ? "enabled" : "disabled"));
            c.label = label;
            c.enabled = enabled;
            int click = clicks.IndexOf(label);
            if (click < 0) return false;
            clicks.RemoveAt(click);
            if (enabled) return true;
            Engine.Print("gui: button '" + label + "' is disabled");
            return false;
        }
    }
}
