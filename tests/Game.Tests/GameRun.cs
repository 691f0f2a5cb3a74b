// A run of the game as the start program makes it: a fresh engine and data folder, the scenes registered,
// the input lines applied at their frames, and every printed line kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using StandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class GameRun : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public readonly string DataDir;

        public GameRun(string dataDir = null, params string[] settings)
        {
            Engine.Reset();
            FreshStatics();
            DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Engine.DataPath = DataDir;
            foreach (string s in settings)
            {
                string[] kv = s.Split(new[] { '=' }, 2);
                Engine.SetSetting(kv[0], kv[1]);
            }
            Rewired.ReInput.Reset();
            Engine.Output = TextWriter.Null;
            Engine.Printed += Lines.Add;
            Scenes.RegisterAll();
        }

        /// <summary>Loads the scene (at the next frame) with these input lines ("FRAME VERB ARGS").</summary>
        public GameRun Start(string scene, params string[] input)
        {
            Engine.BeforeFrame += InputScript.Parse(input).Apply;
            Engine.Start(scene);
            return this;
        }

        public GameRun Frames(int count)
        {
            Engine.Run(count);
            return this;
        }

        /// <summary>Runs frames until the frame count reaches the given frame.</summary>
        public GameRun Until(int frame)
        {
            while (UnityEngine.Time.frameCount < frame && !Engine.QuitRequested) Engine.Step();
            return this;
        }

        static Dictionary<FieldInfo, object> pristine;

        /// <summary>The game's static fields start as in a new process: the values they had before any game code ran.</summary>
        static void FreshStatics()
        {
            if (pristine == null)
            {
                pristine = new Dictionary<FieldInfo, object>();
                foreach (Type t in typeof(SceneGame).Assembly.GetTypes())
                    if (!t.IsGenericTypeDefinition)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral && !f.IsInitOnly) pristine[f] = f.GetValue(null);
            }
            foreach (KeyValuePair<FieldInfo, object> p in pristine) p.Key.SetValue(null, Copy(p.Value));
        }

        static object Copy(object v)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate || v is UnityEngine.Object) return v;
            if (v is Array) return ((Array)v).Clone();
            if (v is System.Collections.IList || v is System.Collections.IDictionary) return Activator.CreateInstance(v.GetType(), v);
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
        }

        public bool Saw(string part) { return Lines.Exists(l => l.Contains(part)); }
        public int Count(string part) { return Lines.FindAll(l => l.Contains(part)).Count; }
        public string Last(string part) { return Lines.FindLast(l => l.Contains(part)); }

        /// <summary>Each text was printed, each after the one before.</summary>
        public void InOrder(params string[] texts)
        {
            int at = -1;
            foreach (string text in texts)
            {
                at = Lines.FindIndex(at + 1, l => l.Contains(text));
                Xunit.Assert.True(at >= 0, "not seen in order: " + text);
            }
        }

        public void Dispose() { Engine.Reset(); }
    }
}
