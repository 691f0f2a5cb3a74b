// Helpers for building scenes in code, as the editor's inspector would: objects, components, field values, prefabs.
using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Host
{
    public static class Kit
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Obj(string name, Transform parent = null, Vector3? localPosition = null, string tag = null, int layer = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (localPosition.HasValue) go.transform.localPosition = localPosition.Value;
            if (tag != null) go.tag = tag;
            go.layer = layer;
            return go;
        }

        public static GameObject UIObj(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A prefab: an inactive asset object that the game instantiates.</summary>
        public static GameObject Prefab(string name)
        {
            return Engine.MakePrefab(new GameObject(name));
        }

        /// <summary>Sets a serialized field (public or private) by name, as the inspector does. Throws on a wrong name.</summary>
        public static T Set<T>(T target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return target; }
            }
            PropertyInfo p = target.GetType().GetProperty(field, Flags);
            if (p != null && p.CanWrite) { p.SetValue(target, value); return target; }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static object Get(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Flags | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
            }
            PropertyInfo p = target.GetType().GetProperty(field, Flags);
            if (p != null) return p.GetValue(target);
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>A text file shipped with the game (under src/Data), as a TextAsset.</summary>
        public static TextAsset Text(string relativePath)
        {
            return TextAsset.FromFile(Path.Combine(Engine.BaseDirectory, "Data", relativePath));
        }

        public static Texture2D Tex(string name, int size = 512)
        {
            Texture2D t = new Texture2D(size, size);
            t.name = name;
            return t;
        }
    }
}
