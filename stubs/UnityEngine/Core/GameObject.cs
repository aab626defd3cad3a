// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, Find).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal Transform transformRef;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool held;
        internal int sceneHandle;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            var t = new Transform();
            AttachComponent(t);
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform => transformRef;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformRef; t != null; t = t.parentRef)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }
        /// <summary>
        /// Any string is accepted here, and null becomes Untagged. Unity rejects a tag that is not
        /// defined in the project's tag settings.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        /// <summary>
        /// No range check here. Unity accepts only layers 0 to 31 and reports an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => tagName == tag;
        public Scene scene => Engine.SceneOf(this);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        // ---- components
        internal void AttachComponent(Component c)
        {
            c.gameObjectRef = this;
            if (c is Transform t) { transformRef = t; components.Insert(0, t); }
            else components.Add(c);
            Engine.ComponentAdded(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformRef;
            if (typeof(RectTransform).IsAssignableFrom(type))
            {
                if (transformRef is RectTransform rt) return rt;
                return transformRef.BecomeRect();
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && rt != type && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
            if (type.IsAbstract) { Debug.LogError("AddComponent: cannot add abstract " + type.Name); return null; }
            // DisallowMultipleComponent is not checked here, so a second copy of such a component
            // is always added. Unity refuses to add it.
            var c = (Component)Activator.CreateInstance(type, true);
            SerializedFields.InitDefaults(c);
            AttachComponent(c);
            Engine.AfterAddComponent(c);
            return c;
        }

        static bool Alive(Component c) => !c.destroyed;
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (Alive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeSelfFlag) yield break;
            yield return this;
            foreach (var ch in transformRef.children.ToArray())
                foreach (var g in ch.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            foreach (var g in SelfAndDescendants(true))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                var c = g.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var g in SelfAndDescendants(includeInactive)) list.AddRange(g.GetComponents(type));
            return list.ToArray();
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = transformRef; t != null; t = t.parentRef)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- find
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var path = name.TrimStart('/');
            var parts = path.Split('/');
            foreach (var g in Engine.SceneObjects())
            {
                if (g.transformRef.parentRef != null || !g.activeSelfFlag || g.name != parts[0]) continue;
                if (parts.Length == 1) return g;
                var t = g.transformRef.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (name.StartsWith("/")) return null;
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (parts.Length == 1) { if (g.name == name) return g; continue; }
                if (g.name != parts[0]) continue;
                var t = g.transformRef.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
