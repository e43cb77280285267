// Stand-in for Unity's Debug, PlayerPrefs and JsonUtility: not Unity. Debug writes to Player.log in
// Application.persistentDataPath, PlayerPrefs keeps its values in playerprefs.json there, and
// JsonUtility hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        static StreamWriter log;
        static string logPath;

        public static void Log(object message)
        {
            string path = Path.Combine(Application.persistentDataPath, "Player.log");
            if (log == null || logPath != path)
            {
                Close();
                Directory.CreateDirectory(Application.persistentDataPath);
                log = new StreamWriter(path, true);
                logPath = path;
            }
            log.WriteLine(message);
        }
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception exception) => Log("Exception: " + exception);
        internal static void Flush() => log?.Flush();
        internal static void Close()
        {
            log?.Dispose();
            log = null;
        }
    }

    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, float> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, float>>(File.ReadAllText(FilePath))
            : new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue = 0) => Read().TryGetValue(key, out float v) ? v : defaultValue;
        /// <summary>
        /// The file is rewritten on every call, whereas Unity's PlayerPrefs keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
