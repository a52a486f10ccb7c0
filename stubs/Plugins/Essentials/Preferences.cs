// Stands in for Xamarin.Essentials.Preferences: the app's key/value settings, kept in a JSON file in the app's data folder.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Settings of the default container, stored in preferences.json under
    /// FileSystem.AppDataDirectory. Every call reads the file and every Set rewrites it, so the
    /// values survive a restart of the program.
    /// </summary>
    public static class Preferences
    {
        private const string FileName = "preferences.json";
        private static readonly object Sync = new object();

        public static string Get(string key, string defaultValue) => GetValue(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => GetValue(key, defaultValue);
        public static int Get(string key, int defaultValue) => GetValue(key, defaultValue);
        public static long Get(string key, long defaultValue) => GetValue(key, defaultValue);
        public static double Get(string key, double defaultValue) => GetValue(key, defaultValue);

        public static void Set(string key, string value) => SetValue(key, value == null ? JValue.CreateNull() : new JValue(value));
        public static void Set(string key, bool value) => SetValue(key, new JValue(value));
        public static void Set(string key, int value) => SetValue(key, new JValue(value));
        public static void Set(string key, long value) => SetValue(key, new JValue(value));
        public static void Set(string key, double value) => SetValue(key, new JValue(value));

        private static T GetValue<T>(string key, T defaultValue)
        {
            lock (Sync)
            {
                var token = Load()[key];
                if (token == null || token.Type == JTokenType.Null)
                {
                    return defaultValue;
                }
                return token.ToObject<T>();
            }
        }

        private static void SetValue(string key, JToken value)
        {
            lock (Sync)
            {
                var values = Load();
                values[key] = value;
                // Written aside and renamed over the file, so another process never reads half a file.
                var path = FilePath();
                var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
                File.WriteAllText(temp, values.ToString(Formatting.Indented));
                if (File.Exists(path))
                {
                    File.Replace(temp, path, null);
                }
                else
                {
                    File.Move(temp, path);
                }
            }
        }

        private static JObject Load()
        {
            var path = FilePath();
            if (!File.Exists(path))
            {
                return new JObject();
            }
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonReaderException)
            {
                // As Android does with an unreadable preferences file: start again from no values.
                return new JObject();
            }
        }

        private static string FilePath()
        {
            return Path.Combine(FileSystem.AppDataDirectory, FileName);
        }
    }
}
