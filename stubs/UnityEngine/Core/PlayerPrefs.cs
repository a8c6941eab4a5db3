// Stand-in for Unity's engine: PlayerPrefs, in memory, kept as JSON in the file that PLAYERPREFS_FILE names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads lazily on first access and rewrites the whole file on every set, unlike Unity, which
    /// writes to disk only on Save or on quit.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
        static Dictionary<string, object> Values { get { if (values == null) Reload(); return values; } }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            var f = FilePath;
            if (string.IsNullOrEmpty(f) || !File.Exists(f)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(f));
            foreach (var p in doc.RootElement.EnumerateObject())
                values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            var f = FilePath;
            if (!string.IsNullOrEmpty(f)) File.WriteAllText(f, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
