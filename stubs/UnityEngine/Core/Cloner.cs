// Stand-in for Unity's serializer as the game relies on it: default values of serialized fields, and
// Instantiate copying a GameObject with its children and components (references inside the copy point into it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Cloner).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(string)
                && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.IsGenericType) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
        /// For the engine's own components every instance field is its native state.</summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) && t.Assembly != engineAssembly) continue;
                    bool engineOwn = t.Assembly == engineAssembly;
                    if (!engineOwn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        internal static void ApplySerializedDefaults(object target) { ApplyDefaults(target, 0); }

        static void ApplyDefaults(object target, int depth)
        {
            if (depth > 7) return;
            if (target.GetType().Assembly == engineAssembly) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.FieldType.IsValueType || f.GetValue(target) != null) 
                {
                    object existing = f.FieldType.IsValueType ? null : f.GetValue(target);
                    if (existing != null && IsSerializableClass(f.FieldType)) ApplyDefaults(existing, depth + 1);
                    continue;
                }
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(target, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                else if (IsSerializableClass(ft))
                {
                    object v = Activator.CreateInstance(ft);
                    ApplyDefaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        internal static UnityEngine.Object Instantiate(UnityEngine.Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                UnityEngine.Object copy = (UnityEngine.Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObject(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (var p in pairs)
                if (!(p.Key is Transform)) CopyFields(p.Key, p.Value, map);

            Transform ct = clone.transform;
            if (position.HasValue)
            {
                ct.position = position.Value;
                ct.rotation = rotation.Value;
            }
            else
            {
                ct.position = source.transform.position;
                ct.rotation = source.transform.rotation;
            }

            if (Engine.Building)
            {
                foreach (var p in pairs) Engine.ComponentAdded(p.Value);
            }
            else if (clone.activeInHierarchy)
            {
                List<GameObject> all = new List<GameObject>();
                Lifecycle.Walk(clone, all);
                foreach (GameObject g in all)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.components.ToArray()) Lifecycle.Awaken(c);
            }
            if (original is Component) return (UnityEngine.Object)map[original];
            return clone;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform st = src.transform;
            Transform nt = (Transform)Activator.CreateInstance(st.GetType(), true);
            GameObject go = new GameObject(src.name, nt);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            nt.localPosition = st.localPosition; nt.localRotation = st.localRotation; nt.localScale = st.localScale;
            if (st is RectTransform) CopyFields(st, nt, map);
            map[src] = go; map[st] = nt;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                MonoBehaviour mb = nc as MonoBehaviour;
                if (mb != null) Engine.behaviours.Add(mb);
                if (c is Behaviour && !((Behaviour)c).enabled) ((Behaviour)nc).enabled = false;
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CloneObject(child.gameObject, map, pairs);
                cc.transform.SetParent(nt, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(UnityEngine.Object) || f.DeclaringType == typeof(Component)) continue;
                if (f.Name == "enabledFlag") continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            UnityEngine.Object uo = v as UnityEngine.Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object o in src) copy.Add(CopyValue(o, map, depth + 1));
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t);
                foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            // Any other class, such as a Dictionary or an interface-typed public field, reaches
            // the copy as the same object, so the clone and the original share it. Unity does not
            // serialize such fields, so in Unity the clone keeps the value its own constructor and
            // field initializers gave it.
            return v;
        }
    }
}
