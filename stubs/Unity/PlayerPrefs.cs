// Stand-in for UnityEngine.PlayerPrefs: a JSON file under Application.persistentDataPath, saved on each Set.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>Reads the file again (the runner's Reset).</summary>
        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file))
                return;
            JsonData data = JsonMapper.ToObject(File.ReadAllText(file));
            foreach (string key in data.Keys)
            {
                JsonData v = data[key];
                if (v.IsInt)
                    values[key] = (int)v;
                else if (v.IsString)
                    values[key] = (string)v;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    Reload();
                return values;
            }
        }

        private static void Save()
        {
            var data = new JsonData();
            data.SetJsonType(JsonType.Object);
            foreach (var kv in Values)
            {
                if (kv.Value is int)
                    data[kv.Key] = (int)kv.Value;
                else
                    data[kv.Key] = (string)kv.Value;
            }
            File.WriteAllText(FilePath, data.ToJson());
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>
        /// Each Set writes the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit. Floats, DeleteKey and a public Save are also absent here.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }
    }
}
