// Stand-in for the Unity engine: ScriptableObject.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        /// <summary>
        /// Plain new works silently here; Unity warns to use CreateInstance.
        /// </summary>
        public ScriptableObject() { Engine.scriptables.Add(this); }
        internal static void Wake(ScriptableObject so)
        {
            Messages.CallAny(so, "Awake");
            Messages.CallAny(so, "OnEnable");
        }
    }
}
