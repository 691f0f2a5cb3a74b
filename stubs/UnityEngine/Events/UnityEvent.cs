// Stand-in for UnityEngine.Events: listeners added in code (the start program wires what the inspector would).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
