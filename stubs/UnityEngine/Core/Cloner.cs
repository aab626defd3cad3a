// Stand-in for the Unity engine: Instantiate's copy of a GameObject tree (serialized fields, references remapped into the clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // Which fields the engine treats as serialized (Unity rules; Odin Serialized* owners take any non-delegate type).
    internal static class SerializedFields
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, bool), FieldInfo[]> cache = new Dictionary<(Type, bool), FieldInfo[]>();

        internal static bool IsEngine(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return n == "UnityEngine" || n == "Plugins";
        }

        internal static bool IsOdin(Type t)
        {
            for (var b = t; b != null; b = b.BaseType)
                if (b.Namespace != null && b.Namespace.StartsWith("Sirenix") && b.Name.StartsWith("Serialized")) return true;
            return false;
        }

        static bool IsDelegate(Type t) => typeof(Delegate).IsAssignableFrom(t);

        internal static bool UnitySerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (IsDelegate(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && ElementSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return ElementSerializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            if (IsEngine(t) && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }
        static bool ElementSerializable(Type e) => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && UnitySerializable(e);

        // Fields copied by Instantiate: engine/plugin classes keep all their state (except [NonSerialized]);
        // game classes their public or [SerializeField] fields of a serializable type (any non-delegate type under Odin).
        internal static FieldInfo[] CopiedFields(Type type, bool odin)
        {
            if (cache.TryGetValue((type, odin), out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool tOdin = odin || IsOdin(t);
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || IsDelegate(f.FieldType) || IsDelegateCollection(f.FieldType)) continue;
                    if (IsEngine(t)) { list.Add(f); continue; }
                    if (f.IsInitOnly) continue;
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute");
                    if (!marked) continue;
                    if (tOdin || UnitySerializable(f.FieldType)) list.Add(f);
                }
            }
            return cache[(type, odin)] = list.ToArray();
        }

        static bool IsDelegateCollection(Type t)
        {
            if (t.IsArray) return IsDelegate(t.GetElementType());
            return t.IsGenericType && t.GetGenericArguments().Any(IsDelegate);
        }

        // Unity's serializer never leaves a serialized string, array, List or [Serializable] class field null.
        internal static void InitDefaults(object target, int depth = 0)
        {
            // The nested fill stops past depth 6 and skips fields of the target's own type, where
            // Unity's serializer nests up to 10 levels.
            if (target == null || depth > 6) return;
            foreach (var f in CopiedFields(target.GetType(), false))
            {
                if (IsEngine(f.DeclaringType) || f.GetValue(target) != null) continue;
                var ft = f.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), new int[ft.GetArrayRank()]);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && UnitySerializable(ft) && ft != target.GetType())
                {
                    v = DataLoader.New(ft);
                    InitDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }

        // Fields the filler may set: public or [SerializeField], not [HideInInspector], not readonly.
        internal static IEnumerable<FieldInfo> InspectorFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(HideInInspector), true))
                        yield return f;
        }
    }

    internal static class Cloner
    {
        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(new RefEq());
            var srcGo = original as GameObject ?? (original as Component)?.gameObjectRef;
            if (srcGo == null)
            {
                var copy = (Object)DataLoader.New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, SerializedFields.IsOdin(original.GetType()));
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Wake(so);
                return copy;
            }
            GameObject root;
            Engine.BeginHold();
            try
            {
                var pairs = new List<KeyValuePair<Component, Component>>();
                root = CreateTree(srcGo, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map, SerializedFields.IsOdin(p.Key.GetType()));
                root.name = srcGo.name + "(Clone)";
                var src = srcGo.transformRef;
                var tr = root.transformRef;
                if (parent != null && !parent.destroyed)
                {
                    tr.parentRef = parent;
                    parent.children.Add(tr);
                }
                if (position.HasValue) { tr.position = position.Value; tr.rotation = rotation ?? Quaternion.identity; }
                else if ((worldSpace || parent == null) && src.parentRef != null) { tr.position = src.position; tr.rotation = src.rotation; }
            }
            finally { Engine.EndHold(); }
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CreateTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            var st = src.transformRef;
            var tr = st is RectTransform && !(go.transformRef is RectTransform) ? go.transformRef.BecomeRect() : go.transformRef;
            tr.localPosition = st.localPosition; tr.localRotation = st.localRotation; tr.localScale = st.localScale;
            map[st] = tr;
            if (st is RectTransform) pairs.Add(new KeyValuePair<Component, Component>(st, tr));
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)DataLoader.New(c.GetType());
                go.AttachComponent(n);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in st.children.ToArray())
            {
                if (ch.destroyed) continue;
                var cg = CreateTree(ch.gameObjectRef, map, pairs);
                cg.transformRef.parentRef = tr;
                tr.children.Add(cg.transformRef);
            }
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, bool odin)
        {
            foreach (var f in SerializedFields.CopiedFields(src.GetType(), odin))
                f.SetValue(dst, Copy(f.GetValue(src), map, odin || SerializedFields.IsOdin(f.DeclaringType)));
        }

        static object Copy(object v, Dictionary<object, object> map, bool odin)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type) return v;
            if (t.IsValueType)
            {
                if (SerializedFields.IsEngine(t) || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
                var boxed = v;
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(boxed);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.FieldType.IsPrimitive) f.SetValue(copy, Copy(f.GetValue(boxed), map, odin));
                return copy;
            }
            // A plain object reached twice maps to a single copy here, so shared references and
            // cycles survive the clone. Unity's serializer, outside SerializeReference, writes
            // each reference as its own value, so shared objects come out as separate copies.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map, odin), i);
                return na;
            }
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)DataLoader.New(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[Copy(e.Key, map, odin)] = Copy(e.Value, map, odin);
                return nd;
            }
            if (v is IList list)
            {
                var nl = (IList)DataLoader.New(t);
                map[v] = nl;
                foreach (var e in list) nl.Add(Copy(e, map, odin));
                return nl;
            }
            var add = v is IEnumerable && !(t.Namespace ?? "").StartsWith("UnityEngine") ? t.GetMethods().FirstOrDefault(mm => mm.Name == "Add" && mm.GetParameters().Length == 1) : null;
            if (add != null)
            {
                var nc = DataLoader.New(t);
                map[v] = nc;
                foreach (var e in (IEnumerable)v) add.Invoke(nc, new[] { Copy(e, map, odin) });
                return nc;
            }
            var nobj = DataLoader.New(t);
            map[v] = nobj;
            CopyFields(v, nobj, map, odin);
            return nobj;
        }
    }
}
