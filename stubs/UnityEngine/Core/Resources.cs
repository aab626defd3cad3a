// Stand-in for the Unity engine: Resources, AssetBundle and TextAsset over the JSON data files (art comes back blank).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public override string ToString() => content;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static IEnumerable<Object> LoadedAssets() => cache.Values.Where(o => o != null).Distinct().ToArray();
        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => AssetFiles.Load(cache, Root, path, systemTypeInstance);

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance) => AssetFiles.LoadAll(cache, Root, path, systemTypeInstance);

        /// <summary>
        /// Nothing is unloaded here and the operation is already complete on return, unlike Unity,
        /// which frees unreferenced assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindAll(typeof(T), true, true).Cast<T>().ToArray();
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly string folder;
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        AssetBundle(string folder) { this.folder = folder; }

        /// <summary>
        /// The path is read as a folder of loose files, or else as a folder of that file name under
        /// streamingAssetsPath, unlike Unity, which opens a built archive file.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var folder = Directory.Exists(path) ? path : Path.Combine(Application.streamingAssetsPath, Path.GetFileName(path ?? ""));
            if (!Directory.Exists(folder)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            folder = Path.GetFullPath(folder);
            if (loaded.Any(b => b.folder == folder))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle(folder) { name = Path.GetFileName(folder) };
            loaded.Add(bundle);
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            var rel = AssetFiles.Find(folder, name) ?? AssetFiles.FindByFileName(folder, name) ?? name;
            return AssetFiles.Load(cache, folder, rel, type);
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (var o in cache.Values) if (o != null) o.destroyed = true;
            cache.Clear();
            destroyed = true;
        }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loaded.ToArray()) b.Unload(unloadAllObjects); }
    }
}

namespace UnityEngine.StandIn
{
    // Shared by Resources and AssetBundle: asset <name> is the file <root>/<name>.json (.txt/.bytes for TextAsset).
    internal static class AssetFiles
    {
        static readonly string[] textExts = { ".txt", ".json", ".bytes", ".csv", ".xml" };

        internal static string Find(string root, string rel)
        {
            if (string.IsNullOrEmpty(rel)) return null;
            rel = rel.Replace('\\', '/').Trim('/');
            var noExt = Path.ChangeExtension(rel, null);
            foreach (var cand in new[] { rel, noExt })
            {
                if (File.Exists(Path.Combine(root, cand + ".json")) || textExts.Any(x => File.Exists(Path.Combine(root, cand + x)))) return cand;
            }
            // case-insensitive walk
            var dir = root;
            var parts = rel.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                if (i == parts.Length - 1)
                {
                    var f = Directory.GetFiles(dir).FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), parts[i], StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Path.GetFileName(x), parts[i], StringComparison.OrdinalIgnoreCase));
                    return f == null ? null : Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/');
                }
                var d = Directory.GetDirectories(dir).FirstOrDefault(x => string.Equals(Path.GetFileName(x), parts[i], StringComparison.OrdinalIgnoreCase));
                if (d == null) return null;
                dir = d;
            }
            return null;
        }

        internal static string FindByFileName(string root, string name)
        {
            if (!Directory.Exists(root) || string.IsNullOrEmpty(name)) return null;
            var n = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
            var f = Directory.GetFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), n, StringComparison.OrdinalIgnoreCase));
            return f == null ? null : Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/');
        }

        static string FileOf(string root, string rel, bool text)
        {
            var json = Path.Combine(root, rel + ".json");
            if (!text) return File.Exists(json) ? json : null;
            foreach (var x in textExts) { var f = Path.Combine(root, rel + x); if (File.Exists(f)) return f; }
            return null;
        }

        internal static Object Load(Dictionary<string, Object> cache, string root, string path, Type type)
        {
            if (path == null) return null;
            if (type == null) type = typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            // Art types never look for a file: the result is whatever DataLoader.Blank builds for
            // the type and name, whereas Unity's Resources.Load gives null for a path with no
            // asset.
            if (DataLoader.IsArt(type))
            {
                var key = "art:" + type.FullName + ":" + path;
                if (!cache.TryGetValue(key, out var art) || art == null)
                    cache[key] = art = DataLoader.Blank(type, Path.GetFileName(path));
                return art;
            }
            var rel = Find(root, path);
            if (rel == null) return null;
            bool text = typeof(TextAsset).IsAssignableFrom(type);
            var ckey = (text ? "text:" : "data:") + rel;
            if (!cache.TryGetValue(ckey, out var asset) || asset == null)
            {
                var file = FileOf(root, rel, text);
                if (file == null) return null;
                var name = Path.GetFileName(rel);
                if (text) asset = new TextAsset(File.ReadAllText(file)) { name = name };
                else asset = Build(cache, ckey, file, name, type);
                if (asset == null) return null;
                cache[ckey] = asset;
            }
            return Pick(asset, type);
        }

        static Object Pick(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface)) return go.GetComponent(type);
            return null;
        }

        static Object Build(Dictionary<string, Object> cache, string key, string file, string name, Type type)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }); }
            catch (JsonException e) { Debug.LogError("Data: cannot parse " + file + ": " + e.Message); return null; }
            using (doc)
            {
                var root = doc.RootElement;
                bool wantsPrefab = typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type);
                var table = wantsPrefab ? null : DataLoader.TableType(root, type);
                if (table != null) return DataLoader.BuildTable(root, table, name);
                if (DataLoader.IsPrefab(root) && (wantsPrefab || type == typeof(Object) || type.IsInterface))
                    return DataLoader.BuildPrefab(root, name, go => cache[key] = go);
                return null;
            }
        }

        // Every asset under the folder (recursively) that loads as `type`; art: a names list file <path>.json or files in the folder.
        internal static Object[] LoadAll(Dictionary<string, Object> cache, string root, string path, Type type)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var dir = path.Length == 0 ? root : Path.Combine(root, path);
            var result = new List<Object>();
            if (DataLoader.IsArt(type))
            {
                var list = Path.Combine(root, path + ".json");
                if (path.Length > 0 && File.Exists(list))
                {
                    try
                    {
                        using (var doc = JsonDocument.Parse(File.ReadAllText(list)))
                            if (doc.RootElement.ValueKind == JsonValueKind.Array)
                                foreach (var n in doc.RootElement.EnumerateArray()) result.Add(Load(cache, root, path + "/" + n.GetString(), type));
                    }
                    catch (JsonException) { }
                }
                else if (Directory.Exists(dir))
                    foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
                        result.Add(Load(cache, root, Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), type));
                return result.Where(o => o != null).ToArray();
            }
            if (!Directory.Exists(dir))
            {
                var single = Load(cache, root, path, type);
                return single == null ? new Object[0] : new[] { single };
            }
            foreach (var f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
            {
                var rel = Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/');
                if (!Matches(f, type)) continue;
                var o = Load(cache, root, rel, type);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        // Cheap check before building: a table's $type or a prefab root's component types.
        static bool Matches(string file, Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type)) return true;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    var root = doc.RootElement;
                    if (root.ValueKind != JsonValueKind.Object) return false;
                    if (root.TryGetProperty("$type", out var tn) && !root.TryGetProperty("components", out _))
                        return DataLoader.FindType(tn.GetString()) is Type t && type.IsAssignableFrom(t);
                    if (typeof(ScriptableObject).IsAssignableFrom(type)) return false;
                    return DataLoader.IsPrefab(root) && DataLoader.PrefabRootHas(root, type);
                }
            }
            catch (JsonException) { return false; }
        }
    }
}
