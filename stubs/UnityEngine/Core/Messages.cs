// Stand-in for the Unity engine: calling script messages (Awake, Update, OnTriggerEnter2D, ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> noArg = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> any = new Dictionary<(Type, string), MethodInfo[]>();

        // A method with no parameters, declared on the type or a base (most derived first); else null.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (noArg.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) { m = mi; break; }
                if (m != null) break;
            }
            noArg[(type, name)] = m;
            return m;
        }

        static MethodInfo[] FindAll(Type type, string name)
        {
            if (any.TryGetValue((type, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) list.Add(mi);
            return any[(type, name)] = list.ToArray();
        }

        internal static bool Has(MonoBehaviour mb, string name) => FindMethod(mb.GetType(), name) != null;

        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m != null) Invoke(mb, m, null);
        }

        internal static void CallAny(object target, string name)
        {
            var m = FindMethod(target.GetType(), name);
            if (m != null) Invoke(target, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }

        // Calls `method` (0 or 1 parameter, any access) on every enabled MonoBehaviour of an active object.
        public static void Send(GameObject go, string method, object arg = null)
        {
            if (go == null || go.isAsset || go.held || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                // Disabled behaviours are skipped here. Unity delivers trigger and collision
                // messages to disabled MonoBehaviours as well.
                if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.enabled || !mb.awoken) continue;
                MethodInfo pick = null;
                foreach (var m in FindAll(mb.GetType(), method))
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
                    if (ps.Length == 0 && pick == null) pick = m;
                }
                if (pick == null) continue;
                Invoke(mb, pick, pick.GetParameters().Length == 1 ? new[] { arg } : null);
                if (!go.activeInHierarchy) return;
            }
        }
    }
}
