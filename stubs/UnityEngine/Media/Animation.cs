// Stand-in for the Unity engine: Animator keeps its parameters and the state that Play names; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] string state = "";
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        /// <summary>
        /// The trigger is stored as a true bool and never reset, while Unity clears a trigger once
        /// a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// The layer argument is ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }
}
