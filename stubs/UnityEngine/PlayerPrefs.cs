// Stand-in for UnityEngine.PlayerPrefs: key/value pairs kept in persistentDataPath/PlayerPrefs.json,
// read on first use and written on Save (and on Application.Quit).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Only int and string values are kept; Unity's PlayerPrefs also has GetFloat, SetFloat,
    /// HasKey, DeleteKey and DeleteAll, which are absent here.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    string path = FilePath;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Data.Ints[key] = value; }

        public static void SetString(string key, string value) { Data.Strings[key] = value; }

        public static void Save()
        {
            if (store == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        // Engine.Reset: forget the values in memory; they are read again from the current folder.
        internal static void Drop() { store = null; }
    }
}
