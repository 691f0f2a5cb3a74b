// Stand-in for UnityEngine.GameObject: components, activation, tags and layers, Find, messages.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool dontDestroyOnLoad;
        bool activeFlag = true;
        Transform transformComponent;
        /// <summary>
        /// The layer is a plain field with no range check, while Unity reports an error when a
        /// layer outside 0 to 31 is assigned.
        /// </summary>
        public int layer;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, (Type[])null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transformComponent = rect ? new RectTransform() : new Transform();
            transformComponent.Attach(this);
            this.components.Add(transformComponent);
            Engine.Register(this);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            transformComponent = transform;
            transformComponent.Attach(this);
            components.Add(transformComponent);
            Engine.Register(this);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        /// <summary>
        /// A tag that is not defined just compares unequal and gives false here, while Unity also
        /// reports that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return tagName == tag; }
        public bool activeSelf { get { return activeFlag; } }
        [Obsolete] public bool active { get { return activeFlag; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; !ReferenceEquals(t, null); t = t.parent)
                    if (!t.gameObject.activeFlag) return false;
                return true;
            }
        }
        internal bool IsAssetObject
        {
            get
            {
                for (Transform t = transformComponent; !ReferenceEquals(t, null); t = t.parent)
                    if (t.gameObject.isAsset) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            bool after = activeInHierarchy;
            if (before != after && !IsAssetObject) Lifecycle.ActivationChanged(this, after);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformComponent;
            if (type == typeof(RectTransform))
            {
                if (transformComponent is RectTransform) return transformComponent;
                RectTransform rt = new RectTransform();
                rt.CopyFrom(transformComponent);
                int i = components.IndexOf(transformComponent);
                transformComponent = rt;
                rt.Attach(this);
                components[i] = rt;
                return rt;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Cloner.ApplySerializedDefaults(c);
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Engine.behaviours.Add(mb);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<Component> l = Collect(typeof(T), includeInactive, true);
            return l.Count > 0 ? (T)(object)l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(Collect(typeof(T), includeInactive, false)); }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transformComponent; !ReferenceEquals(t, null); t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        List<Component> Collect(Type type, bool includeInactive, bool firstOnly)
        {
            List<Component> result = new List<Component>();
            CollectInto(this, type, includeInactive, firstOnly, result, firstOnly);
            return result;
        }
        // GetComponentInChildren (firstOnly) always searches the object it is called on, active or not.
        static void CollectInto(GameObject go, Type type, bool includeInactive, bool firstOnly, List<Component> result, bool self = false)
        {
            if (includeInactive || go.activeInHierarchy || self)
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) { result.Add(c); if (firstOnly) return; }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                CollectInto(child.gameObject, type, includeInactive, firstOnly, result);
                if (firstOnly && result.Count > 0) return;
            }
        }
        static T[] ToArray<T>(List<Component> l)
        {
            T[] a = new T[l.Count];
            for (int i = 0; i < l.Count; i++) a[i] = (T)(object)l[i];
            return a;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, options, false, value != null);
        }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Messages.Send(this, methodName, parameter, options, true, parameter != null);
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in Engine.objects)
                {
                    if (go.destroyed || !ReferenceEquals(go.transform.parent, null) || go.name != rootName) continue;
                    Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }
}
