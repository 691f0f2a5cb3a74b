// Stand-in for Unity's Animator and AnimatorStateInfo: parameters, speed and the current state's name and
// normalized time (1 s per state, advancing with scaled time x speed). No controller, no poses: the state
// stays the default one, and the Animator starts over (no parameters, time 0) when disabled.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;
        public float normalizedTime { get { return time; } }
        /// <summary>True for the state's name or its full path on the base layer.</summary>
        public bool IsName(string name) { return stateName != null && (name == stateName || name == "Base Layer." + stateName); }
    }

    public sealed class Animator : Behaviour, ITicked
    {
        const string DefaultState = "Idle";
        const float StateLength = 1f;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] float normalized;
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = DefaultState, time = normalized };
        }

        void ITicked.Tick() { normalized += Time.deltaTime * speed / StateLength; }

        internal override void OnEngineEnable() { Ticker.Add(this); }
        internal override void OnEngineDisable()
        {
            Ticker.Remove(this);
            parameters.Clear();
            normalized = 0f;
        }
    }
}
