// Stand-in for the Unity engine: builds tables (ScriptableObjects) and prefabs (GameObject trees) from JSON data files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    internal static class DataLoader
    {
        const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // A type by full name or short name, from every loaded assembly.
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (typeCache.TryGetValue(name, out var t) && t != null) return t;
            t = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                t = asm.GetType(name, false);
                if (t != null) break;
            }
            if (t == null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic) continue;
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => x.Name == name || x.FullName.Replace('+', '.') == name);
                    if (t != null) break;
                }
            if (t != null) typeCache[name] = t;
            return t;
        }

        internal static bool IsArt(Type t) =>
            typeof(Object).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)
            && !typeof(ScriptableObject).IsAssignableFrom(t) && !typeof(TextAsset).IsAssignableFrom(t) && t != typeof(Object)
            && !typeof(AssetBundle).IsAssignableFrom(t);

        internal static Object Blank(Type t, string name)
        {
            if (t.IsAbstract) t = t == typeof(Texture) ? typeof(Texture2D) : null;
            if (t == null) return null;
            try
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (Exception) { return null; }
        }

        // ---- what a file holds
        internal static bool IsPrefab(JsonElement root) =>
            root.ValueKind == JsonValueKind.Object && (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _) || !root.TryGetProperty("$type", out _));

        internal static Type TableType(JsonElement root, Type requested)
        {
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out var tn) && tn.ValueKind == JsonValueKind.String)
            {
                var t = FindType(tn.GetString());
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return t;
                if (t == null) Debug.LogError("Data: unknown $type '" + tn.GetString() + "'");
                return null;
            }
            if (requested != null && typeof(ScriptableObject).IsAssignableFrom(requested) && !requested.IsAbstract) return requested;
            return null;
        }

        // Whether a prefab's root holds a component of type t (without building it).
        internal static bool PrefabRootHas(JsonElement root, Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Object) || t == typeof(Transform)) return true;
            if (!root.TryGetProperty("components", out var comps) || comps.ValueKind != JsonValueKind.Array) return false;
            foreach (var c in comps.EnumerateArray())
                if (c.TryGetProperty("$type", out var tn) && FindType(tn.GetString()) is Type ct && t.IsAssignableFrom(ct)) return true;
            return false;
        }

        // ---- tables
        internal static ScriptableObject BuildTable(JsonElement root, Type type, string name)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.InitDefaults(so);
            so.name = name;
            ApplyMembers(so, root, new Context(null, name));
            ScriptableObject.Wake(so);
            return so;
        }

        // ---- prefabs
        sealed class Pending { public object target; public JsonElement data; }

        internal sealed class Context
        {
            public readonly GameObject root;
            public readonly string file;
            public Context(GameObject root, string file) { this.root = root; this.file = file; }
        }

        // Builds an asset GameObject tree (not in any scene); `onRootCreated` runs before fields are set (for caching, so cycles resolve).
        internal static GameObject BuildPrefab(JsonElement data, string name, Action<GameObject> onRootCreated)
        {
            Engine.assetDepth++;
            try
            {
                var pending = new List<Pending>();
                var root = BuildNode(data, null, name, pending);
                onRootCreated?.Invoke(root);
                var ctx = new Context(root, name);
                foreach (var p in pending) ApplyMembers(p.target, p.data, ctx);
                Filler.FillPrefab(root);
                return root;
            }
            finally { Engine.assetDepth--; }
        }

        static GameObject BuildNode(JsonElement node, Transform parent, string defaultName, List<Pending> pending)
        {
            var go = new GameObject(Str(node, "name") ?? defaultName);
            if (parent != null) { go.transformRef.parentRef = parent; parent.children.Add(go.transformRef); }
            if (node.TryGetProperty("active", out var a) && a.ValueKind == JsonValueKind.False) go.activeSelfFlag = false;
            if (Str(node, "tag") is string tag) go.tag = tag;
            if (node.TryGetProperty("layer", out var l))
                go.layer = l.ValueKind == JsonValueKind.Number ? l.GetInt32() : LayerMask.NameToLayer(l.GetString());
            var claimed = new HashSet<Component> { go.transformRef };
            if (node.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
                foreach (var c in comps.EnumerateArray())
                {
                    var tn = Str(c, "$type");
                    var t = FindType(tn);
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("Data: unknown component type '" + tn + "' in " + go.name); continue; }
                    Component comp;
                    if (typeof(Transform).IsAssignableFrom(t)) comp = go.AddComponent(t);
                    else
                    {
                        comp = go.components.FirstOrDefault(x => x.GetType() == t && !claimed.Contains(x)) ?? go.AddComponent(t);
                    }
                    if (comp == null) continue;
                    claimed.Add(comp);
                    pending.Add(new Pending { target = comp, data = c });
                }
            var tr = go.transformRef;
            if (node.TryGetProperty("position", out var p)) tr.localPosition = (Vector3)ReadValue(p, typeof(Vector3), null);
            if (node.TryGetProperty("rotation", out var r)) tr.localRotation = (Quaternion)ReadValue(r, typeof(Quaternion), null);
            if (node.TryGetProperty("scale", out var s)) tr.localScale = (Vector3)ReadValue(s, typeof(Vector3), null);
            if (node.TryGetProperty("children", out var ch) && ch.ValueKind == JsonValueKind.Array)
                foreach (var child in ch.EnumerateArray()) BuildNode(child, go.transformRef, "GameObject", pending);
            return go;
        }

        static string Str(JsonElement e, string prop) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(prop, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        // ---- members and values
        internal static void ApplyMembers(object target, JsonElement data, Context ctx)
        {
            if (data.ValueKind != JsonValueKind.Object) return;
            var type = target.GetType();
            foreach (var prop in data.EnumerateObject())
            {
                if (prop.Name == "$type") continue;
                try
                {
                    // Fields are matched by exact name, by the same name with an m_ prefix, or by
                    // name ignoring case, and private fields are set even without SerializeField;
                    // Unity's serializer matches field names exactly and only writes public fields
                    // or fields marked SerializeField.
                    var f = FindField(type, prop.Name);
                    if (f != null) { f.SetValue(target, ReadValue(prop.Value, f.FieldType, ctx)); continue; }
                    // Writable properties are set here when no field matches, which Unity's
                    // serializer never does.
                    var pi = FindProperty(type, prop.Name);
                    if (pi != null) { pi.SetValue(target, ReadValue(prop.Value, pi.PropertyType, ctx)); continue; }
                    Debug.LogWarning("Data (" + ctx?.file + "): " + type.Name + " has no field or property '" + prop.Name + "'");
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException ti && ti.InnerException != null) e = ti.InnerException;
                    Debug.LogError("Data (" + ctx?.file + "): cannot set " + type.Name + "." + prop.Name + ": " + e.Message);
                }
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (int pass = 0; pass < 2; pass++)
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(InstanceAll | BindingFlags.DeclaredOnly))
                        if (pass == 0 ? f.Name == name || f.Name == "m_" + name : string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
                            if (!f.Name.Contains("k__BackingField")) return f;
            return null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var p in t.GetProperties(InstanceAll | BindingFlags.DeclaredOnly))
                    if (p.Name == name && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            return null;
        }

        sealed class StructMember
        {
            public FieldInfo f; public PropertyInfo p;
            public Type Type => f != null ? f.FieldType : p.PropertyType;
            public void SetValue(object box, object value) { if (f != null) f.SetValue(box, value); else p.SetValue(box, value); }
        }
        static StructMember Member(Type t, string name)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (f != null) return new StructMember { f = f };
            var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            return p != null && p.CanWrite ? new StructMember { p = p } : null;
        }

        static readonly string[][] structOrders = { new[] { "x", "y", "z", "w" }, new[] { "r", "g", "b", "a" }, new[] { "x", "y", "width", "height" } };

        internal static object ReadValue(JsonElement e, Type t, Context ctx)
        {
            var nt = Nullable.GetUnderlyingType(t);
            if (nt != null) return e.ValueKind == JsonValueKind.Null ? null : ReadValue(e, nt, ctx);
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, e.GetInt64());
                return Enum.Parse(t, e.GetString(), true);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
                if (e.ValueKind == JsonValueKind.String) return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) return Convert.ChangeType(e.GetBoolean() ? 1 : 0, t);
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(object))
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.String: return e.GetString();
                    case JsonValueKind.Number: return e.TryGetInt32(out var i) ? (object)i : e.GetDouble();
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    case JsonValueKind.Object: var ot = FindType(Str(e, "$type")); return ot != null ? ReadValue(e, ot, ctx) : null;
                    default: return null;
                }
            }
            if (t == typeof(LayerMask))
                return (LayerMask)(e.ValueKind == JsonValueKind.Number ? e.GetInt32() : LayerMask.GetMask(e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => x.GetString()).ToArray() : new[] { e.GetString() }));
            if (t == typeof(Quaternion) && e.ValueKind == JsonValueKind.Array && e.GetArrayLength() == 3)
                return Quaternion.Euler((Vector3)ReadValue(e, typeof(Vector3), ctx));
            if (typeof(Object).IsAssignableFrom(t)) return ReadObjectRef(e, t, ctx);
            // Two-dimensional arrays are filled here from nested JSON arrays; Unity's serializer
            // does not serialize multidimensional arrays.
            if (t.IsArray && t.GetArrayRank() == 2)
            {
                var et = t.GetElementType();
                var rows = e.EnumerateArray().Select(r => r.EnumerateArray().ToArray()).ToArray();
                var arr = Array.CreateInstance(et, rows.Length, rows.Length == 0 ? 0 : rows.Max(r => r.Length));
                for (int i = 0; i < rows.Length; i++)
                    for (int j = 0; j < rows[i].Length; j++) arr.SetValue(ReadValue(rows[i][j], et, ctx), i, j);
                return arr;
            }
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().ToArray() : new[] { e };
                var arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(ReadValue(items[i], et, ctx), i);
                return arr;
            }
            if (t.IsValueType && e.ValueKind == JsonValueKind.Array)
            {
                object v = Activator.CreateInstance(t);
                var items = e.EnumerateArray().ToArray();
                var order = structOrders.Where(o => Member(t, o[0]) != null && Member(t, o[1]) != null)
                    .OrderByDescending(o => o.Count(n => Member(t, n) != null)).FirstOrDefault();
                var names = order ?? t.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name).ToArray();
                if (t == typeof(Color) && items.Length == 3) Member(t, "a").SetValue(v, 1f);
                for (int i = 0; i < items.Length && i < names.Length; i++)
                {
                    var m = Member(t, names[i]);
                    if (m != null) m.SetValue(v, ReadValue(items[i], m.Type, ctx));
                }
                return v;
            }
            // Dictionaries are filled from a JSON object or from an array of key/value pairs;
            // Unity's serializer does not serialize dictionaries at all.
            var dictType = GenericOf(t, typeof(IDictionary<,>));
            if (dictType != null)
            {
                var args = dictType.GetGenericArguments();
                var dict = (IDictionary)New(t.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : t);
                if (e.ValueKind == JsonValueKind.Object)
                    foreach (var p in e.EnumerateObject()) dict[ParseKey(p.Name, args[0], ctx)] = ReadValue(p.Value, args[1], ctx);
                else if (e.ValueKind == JsonValueKind.Array)
                    foreach (var pair in e.EnumerateArray())
                    {
                        var kv = pair.EnumerateArray().ToArray();
                        var key = ReadValue(kv[0], args[0], ctx);
                        if (key != null) dict[key] = ReadValue(kv[1], args[1], ctx);
                    }
                return dict;
            }
            var collType = GenericOf(t, typeof(ICollection<>)) ?? GenericOf(t, typeof(IEnumerable<>));
            if (collType != null && e.ValueKind == JsonValueKind.Array)
            {
                var et = collType.GetGenericArguments()[0];
                var ct = t.IsInterface || t.IsAbstract ? typeof(List<>).MakeGenericType(et) : t;
                var coll = New(ct);
                var add = ct.GetMethod("Add", new[] { et }) ?? ct.GetMethod("Enqueue", new[] { et }) ?? ct.GetMethod("Push", new[] { et });
                foreach (var item in e.EnumerateArray()) add.Invoke(coll, new[] { ReadValue(item, et, ctx) });
                return coll;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                var ct = t;
                if (Str(e, "$type") is string tn && FindType(tn) is Type dt && t.IsAssignableFrom(dt)) ct = dt;
                if (ct.IsAbstract || ct.IsInterface) { Debug.LogError("Data: cannot create abstract " + ct.Name); return null; }
                var obj = New(ct);
                SerializedFields.InitDefaults(obj);
                ApplyMembers(obj, e, ctx);
                return obj;
            }
            if (e.ValueKind == JsonValueKind.String)
            {
                var parse = t.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                if (parse != null) return parse.Invoke(null, new object[] { e.GetString() });
            }
            throw new FormatException("cannot read " + e.ValueKind + " as " + t.Name);
        }

        static object ParseKey(string s, Type kt, Context ctx)
        {
            if (kt == typeof(string) || kt == typeof(object)) return s;
            if (kt.IsEnum) return Enum.Parse(kt, s, true);
            if (kt.IsPrimitive) return Convert.ChangeType(s, kt, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(kt)) return ReadObjectRef(JsonDocument.Parse(JsonSerializer.Serialize(s)).RootElement, kt, ctx);
            using (var doc = JsonDocument.Parse(s)) return ReadValue(doc.RootElement.Clone(), kt, ctx);
        }

        static Type GenericOf(Type t, Type generic)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == generic) return t;
            return t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic);
        }

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.GetConstructor(InstanceAll, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // "/A/B" = object inside the same prefab ("/" = its root); other strings = a Resources path (art types come back blank).
        static Object ReadObjectRef(JsonElement e, Type t, Context ctx)
        {
            if (e.ValueKind == JsonValueKind.Object && typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var tt = TableType(e, t);
                return tt == null ? null : BuildTable(e, tt, Str(e, "name") ?? tt.Name);
            }
            if (e.ValueKind != JsonValueKind.String) throw new FormatException("an object reference must be a string");
            var s = e.GetString();
            if (string.IsNullOrEmpty(s)) return null;
            if (s.StartsWith("/"))
            {
                if (ctx?.root == null) { Debug.LogWarning("Data (" + ctx?.file + "): path '" + s + "' outside a prefab"); return null; }
                var path = s.Trim('/');
                var tr = path.Length == 0 ? ctx.root.transformRef : ctx.root.transformRef.Find(path);
                if (tr == null) { Debug.LogError("Data (" + ctx.file + "): no object at '" + s + "'"); return null; }
                if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
                var c = tr.gameObject.GetComponent(t);
                if (c == null) Debug.LogError("Data (" + ctx.file + "): '" + s + "' has no " + t.Name);
                return c;
            }
            var o = Resources.Load(s, t);
            if (o == null) Debug.LogWarning("Data (" + ctx?.file + "): Resources path '" + s + "' gives no " + t.Name);
            return o;
        }
    }
}
