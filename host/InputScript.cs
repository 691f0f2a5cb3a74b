// The player's hands: an input file of timed inputs, applied at the start of each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Holds the commands of an input file by frame and replays them through Rewired player 0,
    /// InputState and GuiState when Apply runs at the start of a frame.
    /// </summary>
    public class InputScript
    {
        /// <summary>
        /// Key is the frame number compared with Time.frameCount; each list keeps its commands in
        /// file order, so several lines for one frame all run, top to bottom.
        /// </summary>
        readonly SortedDictionary<int, List<string>> lines = new SortedDictionary<int, List<string>>();
        /// <summary>
        /// Undo actions queued by the one-frame inputs (press, key, mouseaxis, click); Apply runs
        /// and clears them before the next frame's commands, so such an input is down for exactly
        /// one frame.
        /// </summary>
        readonly List<Action> releases = new List<Action>();

        public static InputScript Load(string path) { return Parse(File.ReadAllLines(path)); }

        /// <summary>
        /// Each line is "FRAME COMMAND"; for example "120 press Jump" gives frame 120 with the
        /// command "press Jump". Blank lines and '#' lines are skipped, and a frame that isn't an
        /// integer throws, which stops the whole parse.
        /// </summary>
        public static InputScript Parse(params string[] text)
        {
            InputScript s = new InputScript();
            foreach (string raw in text)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int space = line.IndexOf(' ');
                int frame = int.Parse(space < 0 ? line : line.Substring(0, space), CultureInfo.InvariantCulture);
                List<string> l;
                if (!s.lines.TryGetValue(frame, out l)) s.lines[frame] = l = new List<string>();
                // A line with only a frame number stores an empty command, which Run later rejects
                // as an unknown verb.
                l.Add(space < 0 ? "" : line.Substring(space + 1).Trim());
            }
            return s;
        }

        /// <summary>Applies the inputs of the current frame (Engine.BeforeFrame).</summary>
        public void Apply()
        {
            // Releases run even on frames without commands, so a frame-10 press is always let go
            // at the next Apply, before that frame's own inputs.
            foreach (Action a in releases) a();
            releases.Clear();
            List<string> now;
            // Only an exact frame match runs; commands for frames that have already passed never
            // run.
            if (!lines.TryGetValue(Time.frameCount, out now)) return;
            foreach (string command in now)
            {
                // Each command fails on its own: the error is printed and the remaining commands
                // of the frame still run.
                try { Run(command); }
                catch (Exception e) { Engine.Print("input error: '" + command + "': " + e.Message); }
            }
        }

        void Run(string command)
        {
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string arg = space < 0 ? "" : command.Substring(space + 1).Trim();
            Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
            switch (verb)
            {
                // Unlike "hold", "press" queues its own release; "hold" stays down until a
                // "release" command.
                case "press":
                    player.SetButton(arg, true);
                    releases.Add(() => player.SetButton(arg, false));
                    break;
                case "hold": player.SetButton(arg, true); break;
                case "release": player.SetButton(arg, false); break;
                // "axis Horizontal=0.5" sets Horizontal to 0.5 and leaves it set. LastIndexOf
                // allows '=' inside the name, and an argument without '=' throws, which Apply
                // reports.
                case "axis":
                    {
                        int eq = arg.LastIndexOf('=');
                        player.SetAxis(arg.Substring(0, eq).Trim(), float.Parse(arg.Substring(eq + 1), CultureInfo.InvariantCulture));
                        break;
                    }
                case "key":
                    {
                        KeyCode k = InputState.Parse(arg);
                        InputState.SetKey(k, true);
                        releases.Add(() => InputState.SetKey(k, false));
                        break;
                    }
                case "keydown": InputState.SetKey(InputState.Parse(arg), true); break;
                case "keyup": InputState.SetKey(InputState.Parse(arg), false); break;
                // Same form as "axis", but the mouse axis is queued back to 0 for the next frame.
                case "mouseaxis":
                    {
                        int eq = arg.LastIndexOf('=');
                        string name = arg.Substring(0, eq).Trim();
                        InputState.SetAxis(name, float.Parse(arg.Substring(eq + 1), CultureInfo.InvariantCulture));
                        releases.Add(() => InputState.SetAxis(name, 0f));
                        break;
                    }
                // The unescaped text goes to both the keyboard state and the GUI state.
                case "type": InputState.Type(Unescape(arg)); GuiState.Type(Unescape(arg)); break;
                case "mouse": InputState.SetMousePosition(Point(arg)); break;
                // "@Name" clicks where that object appears on screen; otherwise the argument is a
                // screen point such as "400 300".
                case "click": Click(arg.StartsWith("@") ? ScreenPointOf(arg.Substring(1)) : Point(arg)); break;
                case "button": PressButton(arg); break;
                case "gui": GuiState.PressButton(arg); break;
                // "field 2 hello" focuses GUI field 2 and types "hello"; "field 2" only focuses
                // it.
                case "field":
                    {
                        int sp = arg.IndexOf(' ');
                        int index = int.Parse(sp < 0 ? arg : arg.Substring(0, sp), CultureInfo.InvariantCulture);
                        GuiState.Focus(index);
                        if (sp >= 0) GuiState.Type(Unescape(arg.Substring(sp + 1)));
                        break;
                    }
                default: throw new ArgumentException("unknown input '" + verb + "'");
            }
        }

        /// <summary>
        /// Escapes let a command carry backspace, newline and spaces; "\s" is needed because lines
        /// and arguments are trimmed, so leading or trailing spaces would otherwise be lost.
        /// </summary>
        static string Unescape(string s) { return s.Replace("\\b", "\b").Replace("\\n", "\n").Replace("\\s", " "); }

        static Vector3 Point(string arg)
        {
            // Spaces and commas both separate values, with empty entries dropped, so "400,300" and
            // "400, 300" read the same; z is always 0.
            string[] p = arg.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0f);
        }

        /// <summary>A left click: the mouse moves there and its button (mapped to the Rewired action Button0) is pressed for a frame.</summary>
        void Click(Vector3 point)
        {
            InputState.SetMousePosition(point);
            InputState.SetKey(KeyCode.Mouse0, true);
            Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
            player.SetButton("Button0", true);
            // A single queued release lifts both the raw mouse key and the Rewired action together
            // on the next frame.
            releases.Add(() => { InputState.SetKey(KeyCode.Mouse0, false); player.SetButton("Button0", false); });
        }

        /// <summary>The screen point of a named object, seen through the first enabled camera in front of which it lies.</summary>
        static Vector3 ScreenPointOf(string name)
        {
            // GameObject.Find returns only active objects, so an inactive target throws here.
            GameObject go = GameObject.Find(name);
            if (go == null) throw new ArgumentException("no active object '" + name + "'");
            List<Camera> cams = new List<Camera>(UnityEngine.Object.FindObjectsOfType<Camera>());
            // Camera.main is tried first, then the other cameras in the order FindObjectsOfType
            // returns them.
            if (Camera.main != null) { cams.Remove(Camera.main); cams.Insert(0, Camera.main); }
            foreach (Camera c in cams)
            {
                if (!c.enabled) continue;
                Vector3 p = c.WorldToScreenPoint(go.transform.position);
                // z > 0 puts the object in front of the camera; x and y must fall inside the
                // screen's pixel bounds, edges included.
                if (p.z > 0f && p.x >= 0f && p.y >= 0f && p.x <= Screen.width && p.y <= Screen.height) return p;
            }
            throw new ArgumentException("no camera sees '" + name + "'");
        }

        static void PressButton(string name)
        {
            // The first active button whose object name matches is pressed; later buttons with the
            // same name are ignored.
            foreach (UnityEngine.UI.Button b in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
                if (b.name == name) { b.Press(); return; }
            throw new ArgumentException("no active button '" + name + "'");
        }
    }
}
