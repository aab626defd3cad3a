// Stand-in for the Unity engine: PlayerPrefs kept in <persistentDataPath>/playerprefs.json, saved on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file;
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static void Ensure()
        {
            if (file == null) LoadFrom(Path.Combine(Application.persistentDataPath, "playerprefs.json"));
        }

        internal static void LoadFrom(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                    foreach (var p in doc.RootElement.EnumerateObject())
                    {
                        var v = p.Value;
                        if (v.ValueKind == JsonValueKind.String) values[p.Name] = v.GetString();
                        else if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("float", out var f)) values[p.Name] = f.GetSingle();
                        else if (v.ValueKind == JsonValueKind.Number) values[p.Name] = v.GetInt32();
                    }
            }
            catch (JsonException e) { Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message); }
        }

        public static void Save()
        {
            Ensure();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kv in values)
                {
                    if (kv.Value is string s) w.WriteString(kv.Key, s);
                    else if (kv.Value is int i) w.WriteNumber(kv.Key, i);
                    else if (kv.Value is float f) { w.WriteStartObject(kv.Key); w.WriteNumber("float", f); w.WriteEndObject(); }
                }
                w.WriteEndObject();
            }
        }

        /// <summary>
        /// Every set, and any DeleteKey that removes a key, rewrites the whole file at once in this
        /// stub, unlike Unity, which keeps changes in memory and writes them on Save or when the
        /// application quits.
        /// </summary>
        static void Set(string key, object value) { Ensure(); values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) { Ensure(); return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key) { Ensure(); return values.ContainsKey(key); }
        public static void DeleteKey(string key) { Ensure(); if (values.Remove(key)) Save(); }
    }
}
