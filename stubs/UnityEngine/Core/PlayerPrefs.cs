// Stand-in for the engine's PlayerPrefs: string entries kept in Application.persistentDataPath/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> entries;
        private static string file;

        private static Dictionary<string, string> Entries
        {
            get
            {
                if (entries == null)
                {
                    file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    entries = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return entries;
            }
        }

        public static void SetString(string key, string value)
        {
            Entries[key] = value;
            // This stub writes every change to the file at once, while Unity keeps changes in
            // memory until Save is called or the application quits normally.
            Save();
        }

        public static string GetString(string key) => Entries.TryGetValue(key, out var value) ? value : "";
        public static bool HasKey(string key) => Entries.ContainsKey(key);

        public static void DeleteAll()
        {
            Entries.Clear();
            Save();
        }

        public static void Save()
        {
            if (entries != null) File.WriteAllText(file, JsonConvert.SerializeObject(entries, Formatting.Indented));
        }

        /// <summary>Forgets the cache, so the next use reads the file (of the then persistentDataPath) again.</summary>
        internal static void Clear() => entries = null;
    }
}
