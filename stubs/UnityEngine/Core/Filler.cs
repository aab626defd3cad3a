// Stand-in for the Unity engine: fills unset inspector references of new scene objects and data prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // A null GameObject/Transform/Component field gets a same-named object, else (components) one on the same object or
    // below it, else (game types) any in scope or (engine types) the only one in scope; else, for GameObject and engine or
    // plugin types, a blank child named after the field. Scope: the scene (scene objects) or the prefab tree (data prefabs).
    internal static class Filler
    {
        const int MaxDepth = 2;
        static readonly Dictionary<string, string> concrete = new Dictionary<string, string>
        {
            { "Renderer", "UnityEngine.SpriteRenderer" }, { "Collider2D", "UnityEngine.BoxCollider2D" },
            { "Graphic", "UnityEngine.UI.Image" }, { "MaskableGraphic", "UnityEngine.UI.Image" }, { "Selectable", "UnityEngine.UI.Button" },
        };

        /// <summary>
        /// Unity itself leaves an unassigned inspector reference null, but this stub fills such
        /// fields on newly added scene objects and may create blank child objects to do so.
        /// </summary>
        internal static void FillScene(List<GameObject> newObjects)
        {
            var scope = Engine.SceneObjects().ToList();
            foreach (var go in newObjects.ToArray())
                if (!go.destroyed)
                    foreach (var c in go.components.ToArray()) Fill(c, scope, null, 0);
        }

        internal static void FillPrefab(GameObject root)
        {
            var scope = root.SelfAndDescendants(true).ToList();
            foreach (var go in scope.ToArray())
                foreach (var c in go.components.ToArray()) Fill(c, scope, root, 0);
        }

        static string Norm(string s)
        {
            s = s ?? "";
            if (s.StartsWith("m_")) s = s.Substring(2);
            return new string(s.Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray());
        }

        static void Fill(Component c, List<GameObject> scope, GameObject prefabRoot, int depth)
        {
            if (c == null || c.destroyed || c is Transform) return;
            foreach (var f in SerializedFields.InspectorFields(c.GetType()))
            {
                var ft = f.FieldType;
                if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
                var cur = f.GetValue(c) as Object;
                if (cur != null) continue;
                var found = Existing(c, f, scope);
                if (found == null && depth < MaxDepth && (ft == typeof(GameObject) || SerializedFields.IsEngine(ft)))
                    found = MakeBlank(c, f, scope, prefabRoot, depth);
                if (found != null) f.SetValue(c, found);
            }
        }

        static Object Existing(Component owner, FieldInfo f, List<GameObject> scope)
        {
            var ft = f.FieldType;
            var key = Norm(f.Name);
            foreach (var g in scope)
            {
                if (g.destroyed || Norm(g.name) != key) continue;
                var o = As(g, ft, owner);
                if (o != null) return o;
            }
            if (ft == typeof(GameObject) || ft == typeof(Transform)) return null;
            var own = owner.gameObjectRef.components.FirstOrDefault(x => x != owner && !x.destroyed && ft.IsInstanceOfType(x));
            if (own != null) return own;
            foreach (var g in owner.gameObjectRef.SelfAndDescendants(true).Skip(1))
            {
                var o = As(g, ft, owner);
                if (o != null) return o;
            }
            var all = scope.Where(g => !g.destroyed).Select(g => As(g, ft, owner)).Where(o => o != null).ToList();
            if (SerializedFields.IsEngine(ft)) return all.Count == 1 ? all[0] : null;
            return all.FirstOrDefault();
        }

        static Object As(GameObject g, Type t, Component owner)
        {
            if (t == typeof(GameObject)) return g;
            return g.components.FirstOrDefault(x => x != owner && !x.destroyed && t.IsInstanceOfType(x));
        }

        static Object MakeBlank(Component owner, FieldInfo f, List<GameObject> scope, GameObject prefabRoot, int depth)
        {
            var ft = f.FieldType;
            if (ft.IsAbstract)
            {
                ft = concrete.TryGetValue(ft.Name, out var cn) ? DataLoader.FindType(cn) : null;
                if (ft == null || !f.FieldType.IsAssignableFrom(ft)) return null;
            }
            bool asset = owner.gameObjectRef.isAsset;
            if (asset) Engine.assetDepth++;
            try
            {
                var go = new GameObject(f.Name);
                var tr = go.transformRef;
                tr.parentRef = owner.transform;
                owner.transform.children.Add(tr);
                scope.Add(go);
                Object result = go;
                if (ft == typeof(Transform)) result = tr;
                else if (ft != typeof(GameObject)) result = go.AddComponent(ft);
                foreach (var c in go.components.ToArray()) Fill(c, scope, prefabRoot, depth + 1);
                return result;
            }
            finally { if (asset) Engine.assetDepth--; }
        }
    }
}
