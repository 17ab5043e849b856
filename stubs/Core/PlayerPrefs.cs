// Stand-in for UnityEngine.PlayerPrefs: int and string values in PlayerPrefs.json under
// Application.persistentDataPath, written on every change.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static JObject values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static JObject Values => values ?? (values = File.Exists(FilePath)
            ? JObject.Parse(File.ReadAllText(FilePath))
            : new JObject());

        internal static void Reload() => values = null;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values[key] is JValue { Type: JTokenType.Integer } v ? (int)v : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values[key] is JValue { Type: JTokenType.String } v ? (string)v : defaultValue;

        public static void SetInt(string key, int value) => Put(key, new JValue(value));

        public static void SetString(string key, string value) => Put(key, new JValue(value));

        public static void Save() => File.WriteAllText(FilePath, Values.ToString());

        private static void Put(string key, JValue value)
        {
            Values[key] = value;
            // Each Set writes the whole file at once here, while Unity holds changes in memory
            // until Save or the application quits.
            Save();
        }
    }
}
