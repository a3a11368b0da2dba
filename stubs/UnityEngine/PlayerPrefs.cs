// Stand-in for Unity's PlayerPrefs: float and string values kept in PlayerPrefs.json under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private static string s_loadedFrom;
        private static JObject s_values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static JObject Values
        {
            get
            {
                string file = FilePath;
                if (s_values == null || s_loadedFrom != file)
                {
                    s_loadedFrom = file;
                    s_values = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                }
                return s_values;
            }
        }

        private static void Set(string key, JToken value)
        {
            Values[key] = value;
            // Every set writes the whole file at once. Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        private static JToken Get(string key, JTokenType type)
        {
            JToken value = Values[key];
            return value != null && value.Type == type ? value : null;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, new JValue((double)value));
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            JToken value = Get(key, JTokenType.Float);
            return value == null ? defaultValue : value.Value<float>();
        }

        public static void SetString(string key, string value)
        {
            Set(key, new JValue(value));
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            JToken value = Get(key, JTokenType.String);
            return value == null ? defaultValue : value.Value<string>();
        }

        public static bool HasKey(string key)
        {
            return Values[key] != null;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, Values.ToString(Formatting.Indented));
        }

        internal static void DropCache()
        {
            s_values = null;
            s_loadedFrom = null;
        }
    }
}
