// Stand-in for the Unity engine: the object registry, activation messages, destroy and scene handles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal static class Engine
    {
        internal const int DontDestroyHandle = -1;
        internal static int ActiveHandle;
        internal static string ActiveName = "";
        static int lastHandle;
        internal static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        internal static int assetDepth;
        static int holdDepth;
        static readonly List<GameObject> heldList = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();

        internal static int NewScene(string name)
        {
            ActiveHandle = ++lastHandle;
            ActiveName = name;
            sceneNames[ActiveHandle] = name;
            return ActiveHandle;
        }

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) { go.isAsset = true; return; }
            // Unity always has a loaded scene; here a scene with an empty name is made on the
            // first registration when none exists yet.
            if (ActiveHandle == 0) NewScene("");
            go.sceneHandle = ActiveHandle;
            objects.Add(go);
            if (holdDepth > 0) { go.held = true; heldList.Add(go); }
        }

        internal static Scene SceneOf(GameObject go)
        {
            if (go.isAsset) return default(Scene);
            int h = go.transform.root.gameObject.sceneHandle;
            return new Scene(h, h == DontDestroyHandle ? "DontDestroyOnLoad" : sceneNames.TryGetValue(h, out var n) ? n : "");
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed) yield return objects[i];
        }

        internal static int RootIndex(Transform t)
        {
            int h = t.gameObject.sceneHandle, i = 0;
            foreach (var g in SceneObjects())
            {
                if (g.transformRef.parentRef != null || g.sceneHandle != h) continue;
                if (g.transformRef == t) return i;
                i++;
            }
            return 0;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive, bool includeAssets)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
            {
                foreach (var g in SceneObjects().ToArray())
                {
                    if (!includeInactive && !g.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(g)) yield return g;
                    foreach (var c in g.components.ToArray())
                        if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
                if (includeAssets)
                    foreach (var a in Resources.LoadedAssets())
                        if (a is GameObject ag)
                            foreach (var g in ag.SelfAndDescendants(true))
                            {
                                if (type.IsInstanceOfType(g)) yield return g;
                                foreach (var c in g.components) if (type.IsInstanceOfType(c)) yield return c;
                            }
            }
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                foreach (var s in scriptables.ToArray()) if (!s.destroyed && type.IsInstanceOfType(s)) yield return s;
                if (includeAssets)
                    foreach (var a in Resources.LoadedAssets())
                        if (!(a is GameObject) && !(a is ScriptableObject) && type.IsInstanceOfType(a)) yield return a;
            }
        }

        // ---- hold: objects created between BeginHold and the outermost EndHold get Awake/OnEnable only at EndHold.
        internal static void BeginHold() => holdDepth++;
        internal static List<GameObject> HeldObjects() => heldList.ToList();
        internal static void EndHold()
        {
            if (--holdDepth > 0) return;
            var list = heldList.ToList();
            heldList.Clear();
            foreach (var g in list) g.held = false;
            var set = new HashSet<GameObject>(list);
            foreach (var g in list)
            {
                if (g.destroyed) continue;
                var p = g.transformRef.parentRef;
                if (p != null && set.Contains(p.gameObject)) continue;
                if (g.activeInHierarchy) Activate(g);
            }
        }

        // ---- activation messages
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObjectRef.isAsset) behaviours.Add(mb);
        }

        internal static void AfterAddComponent(Component c)
        {
            var go = c.gameObjectRef;
            if (!(c is MonoBehaviour mb) || go.isAsset || go.held || !go.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.destroyed || !mb.enabled || mb.onEnableSent || !mb.gameObjectRef.activeInHierarchy) return;
            mb.onEnableSent = true;
            Messages.Call(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool now)
        {
            if (go.isAsset || go.held || go.destroyed) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (var ch in go.transformRef.children.ToArray())
                if (ch.gameObject.activeSelfFlag && !ch.gameObject.held && go.activeInHierarchy) Activate(ch.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    if (mb.onEnableSent) { mb.onEnableSent = false; Messages.Call(mb, "OnDisable"); }
                }
            foreach (var ch in go.transformRef.children.ToArray())
                if (ch.gameObject.activeSelfFlag) Deactivate(ch.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            var go = mb.gameObjectRef;
            if (go == null || go.isAsset || go.held || !mb.awoken || mb.destroyed) return;
            if (mb.enabled && !mb.onEnableSent && go.activeInHierarchy) { mb.onEnableSent = true; Messages.Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.onEnableSent) { mb.onEnableSent = false; Messages.Call(mb, "OnDisable"); }
        }

        // ---- destroy
        internal static void ProcessDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (delayedDestroys[i].Value <= Time.frameTime + 1e-6)
                {
                    var o = delayedDestroys[i].Key;
                    delayedDestroys.RemoveAt(i);
                    Object.Destroy(o);
                }
            for (int guard = 0; toDestroy.Count > 0 && guard < 100; guard++)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            obj.destroyPending = true;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.held && !go.isAsset) Deactivate(go);
                // An asset GameObject is torn down here like a scene object, with no error; Unity
                // refuses to destroy assets unless DestroyImmediate is called with
                // allowDestroyingAssets set.
                var tree = go.SelfAndDescendants(true).ToList();
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
                go.transformRef.parentRef?.children.Remove(go.transformRef);
                foreach (var g in tree)
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Transform t)
            {
                obj.destroyPending = false;
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    if (mb.onEnableSent) { mb.onEnableSent = false; Messages.Call(mb, "OnDisable"); }
                    if (mb.awoken) Messages.Call(mb, "OnDestroy");
                }
                // The component is removed whether or not another component on the object requires
                // it; Unity refuses to remove a component that a RequireComponent attribute
                // depends on and logs an error instead.
                c.gameObjectRef?.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                if (obj is ScriptableObject so) { Messages.CallAny(so, "OnDisable"); Messages.CallAny(so, "OnDestroy"); scriptables.Remove(so); }
                obj.destroyed = true;
            }
        }

        // Destroys the root objects that match (again for objects their OnDestroy creates, a few passes), then drops them.
        internal static void DestroyRoots(Func<GameObject, bool> which)
        {
            for (int pass = 0; pass < 5; pass++)
            {
                var roots = objects.Where(g => !g.destroyed && g.transformRef.parentRef == null && which(g)).ToArray();
                if (roots.Length == 0) break;
                foreach (var g in roots) DestroyNow(g);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyAll()
        {
            DestroyRoots(g => true);
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            heldList.Clear();
            holdDepth = 0;
            toDestroy.Clear();
            delayedDestroys.Clear();
            sceneNames.Clear();
            ActiveHandle = 0;
            ActiveName = "";
        }
    }
}
