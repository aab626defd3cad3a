// Stand-in for the Unity engine: ScriptableObject.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { Engine.scriptables.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.InitDefaults(so);
            Wake(so);
            return so;
        }
        internal static void Wake(ScriptableObject so)
        {
            Messages.CallAny(so, "Awake");
            Messages.CallAny(so, "OnEnable");
        }
    }
}
