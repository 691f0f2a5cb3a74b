// Stand-in for the Unity player's message dispatch: Awake/OnEnable/Start/OnDisable/OnDestroy in Unity's order,
// messages found by name (private ones too), SendMessage/BroadcastMessage, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Lifecycle
    {
        internal class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        internal static Messages For(Type t)
        {
            Messages m;
            if (cache.TryGetValue(t, out m)) return m;
            m = new Messages
            {
                Awake = StandIn.Messages.Find(t, "Awake", 0), OnEnable = StandIn.Messages.Find(t, "OnEnable", 0),
                Start = StandIn.Messages.Find(t, "Start", 0), Update = StandIn.Messages.Find(t, "Update", 0),
                FixedUpdate = StandIn.Messages.Find(t, "FixedUpdate", 0), LateUpdate = StandIn.Messages.Find(t, "LateUpdate", 0),
                OnGUI = StandIn.Messages.Find(t, "OnGUI", 0), OnDisable = StandIn.Messages.Find(t, "OnDisable", 0),
                OnDestroy = StandIn.Messages.Find(t, "OnDestroy", 0)
            };
            cache[t] = m;
            return m;
        }

        internal static object Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null || b.destroyed) return null;
            MonoBehaviour outer = Engine.Current;
            Engine.Current = b;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            finally { Engine.Current = outer; }
            return null;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
            {
                Behaviour eb = c as Behaviour;
                if (eb == null || eb.enabled) c.OnEngineEnable();
                return;
            }
            b.msgs = For(b.GetType());
            Call(b, b.msgs.Awake);
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled)
            {
                Call(b, b.msgs.OnEnable);
                Engine.QueueStart(b);
            }
        }

        internal static void CallStart(MonoBehaviour b)
        {
            object r = Call(b, b.msgs.Start);
            IEnumerator e = r as IEnumerator;
            if (e != null) Coroutines.Start(b, e);
        }

        internal static void EnabledChanged(Behaviour c, bool enabled)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) { if (enabled) c.OnEngineEnable(); else c.OnEngineDisable(); return; }
            if (enabled)
            {
                Call(b, b.msgs.OnEnable);
                if (!b.started) Engine.QueueStart(b);
            }
            else Call(b, b.msgs.OnDisable);
        }

        /// <summary>The object and its whole subtree, parents before children.</summary>
        internal static void Walk(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, list);
        }

        /// <summary>True when the object and its parents up to (not including) the root are active themselves.</summary>
        static bool ActiveBelow(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; !ReferenceEquals(t, null) && !ReferenceEquals(t.gameObject, root); t = t.parent)
                if (!t.gameObject.activeSelf) return false;
            return true;
        }

        /// <summary>A GameObject (and its subtree) became active or inactive in the hierarchy.</summary>
        internal static void ActivationChanged(GameObject root, bool active)
        {
            List<GameObject> all = new List<GameObject>();
            Walk(root, all);
            foreach (GameObject go in all)
            {
                if (go.destroyed || !ActiveBelow(go, root)) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (active)
                    {
                        if (!c.awoken) { Awaken(c); continue; }
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null) { if (b.enabled) EnabledChanged(b, true); }
                        else if (!(c is Behaviour) || ((Behaviour)c).enabled) c.OnEngineEnable();
                    }
                    else if (c.awoken)
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null)
                        {
                            if (b.enabled) Call(b, b.msgs.OnDisable);
                            Coroutines.StopAll(b);
                        }
                        else c.OnEngineDisable();
                    }
                }
            }
        }

        internal static void DestroyNow(UnityEngine.Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = o as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                DestroyComponent(c, true);
                return;
            }
            o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            bool live = c.awoken && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
            if (b != null && c.awoken)
            {
                if (live && b.enabled) Call(b, b.msgs.OnDisable);
                Call(b, b.msgs.OnDestroy);
            }
            else if (live) c.OnEngineDisable();
            c.destroyed = true;
            if (b != null) { Invokes.Cancel(b, null); Coroutines.StopAll(b); Engine.behaviours.Remove(b); }
            if (detach) c.gameObject.components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Walk(go, all);
            // OnDisable for the whole subtree first, then OnDestroy, as Unity does.
            foreach (GameObject g in all)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed || !c.awoken) continue;
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null) { if (b.enabled) Call(b, b.msgs.OnDisable); }
                    else c.OnEngineDisable();
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && c.awoken) Call(b, b.msgs.OnDestroy);
                    c.destroyed = true;
                    if (b != null) { Invokes.Cancel(b, null); Coroutines.StopAll(b); Engine.behaviours.Remove(b); }
                }
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
        }
    }

    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Finds an instance method by name with the given parameter count (-1: any), through base classes.</summary>
        internal static MethodInfo Find(Type t, string name, int parameters)
        {
            var key = (t, name, parameters);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type type = t; type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    if (parameters >= 0 && m.GetParameters().Length != parameters) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        static object InvokeMethod(Component target, string name, object value, bool hasValue, out MethodInfo m)
        {
            Type t = target.GetType();
            m = hasValue ? Find(t, name, 1) ?? Find(t, name, 0) : Find(t, name, 0) ?? Find(t, name, 1);
            if (m == null) return null;
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                if (!hasValue && !ps[0].HasDefaultValue && ps[0].ParameterType.IsValueType)
                {
                    Debug.LogError("Failed to call function " + name + " of class " + t.Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
                    return null;
                }
                args = new[] { hasValue ? Convert(value, ps[0].ParameterType) : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + t.Name + ": " + e.Message); }
            return null;
        }

        static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            try { return System.Convert.ChangeType(value, to); } catch { return value; }
        }

        internal static bool Send(GameObject go, string name, object value, SendMessageOptions options, bool broadcast, bool hasValue)
        {
            bool received = false;
            List<GameObject> targets = new List<GameObject>();
            if (broadcast) Lifecycle.Walk(go, targets); else targets.Add(go);
            foreach (GameObject g in targets)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.destroyed) continue;
                    MethodInfo m;
                    InvokeMethod(b, name, value, hasValue, out m);
                    if (m != null) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return received;
        }
    }

    /// <summary>Invoke / InvokeRepeating: due calls run after Update, in the order they were made.</summary>
    internal static class Invokes
    {
        class Entry { public MonoBehaviour target; public string method; public MethodInfo message; public double due; public float repeat; public long order; }
        static readonly List<Entry> entries = new List<Entry>();
        static long counter;

        internal static void Add(MonoBehaviour b, string method, float delay, float repeat)
        {
            if (repeat == 0f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)"); return; }
            MethodInfo message = Messages.Find(b.GetType(), method, 0);
            if (message == null)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            entries.Add(new Entry { target = b, method = method, message = message, due = Time.timeD + Math.Max(0f, delay), repeat = repeat, order = counter++ });
        }
        internal static void Cancel(MonoBehaviour b, string method)
        {
            entries.RemoveAll(e => ReferenceEquals(e.target, b) && (method == null || e.method == method));
        }
        internal static bool Pending(MonoBehaviour b, string method)
        {
            return entries.Exists(e => ReferenceEquals(e.target, b) && e.method == method);
        }
        internal static void Clear() { entries.Clear(); }

        internal static void Run()
        {
            double now = Time.timeD + 1e-6;
            while (true)
            {
                Entry next = null;
                foreach (Entry e in entries)
                    if (e.due <= now && (next == null || e.due < next.due || (e.due == next.due && e.order < next.order))) next = e;
                if (next == null) return;
                if (next.target.destroyed) { entries.Remove(next); continue; }
                if (next.repeat > 0f) { next.due += next.repeat; next.order = counter++; }
                else entries.Remove(next);
                Lifecycle.Call(next.target, next.message);
            }
        }
    }
}
