// Stand-in for UnityEngine.PlayerPrefs: a key-value store kept as JSON in Persistent/PlayerPrefs.json beside the program.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        try { s_Values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? s_Values; }
                        catch (JsonException) { }
                    }
                }
                return s_Values;
            }
        }

        static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set writes the file at once, unlike Unity, which writes on Save or on quit.
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static float GetFloat(string key)
        {
            if (!Values.TryGetValue(key, out var v)) return 0f;
            return v is double d ? (float)d : v is long l ? l : v is float f ? f : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = (double)value;
            Save();
        }
    }
}
