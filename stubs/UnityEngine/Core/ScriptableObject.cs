// Stand-in for UnityEngine.ScriptableObject: a plain data asset.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            // Unlike Unity, neither Awake nor OnEnable runs here.
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            StandIn.Cloner.ApplySerializedDefaults(o);
            return o;
        }
    }
}
