// Stand-in for the Unity engine's PlayerPrefs: kept in memory, and where PLAYERPREFS_FILE names a
// file, read from it at first use and written on each Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string[] pair in File.ReadAllLines(file).Select(line => line.Split('\t', 2)))
                            prefs[pair[0]] = pair[1];
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string value) && int.TryParse(value, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            // Each Set rewrites the whole file here, while Unity writes to disk on
            // PlayerPrefs.Save or when the application quits.
            if (file != null)
                File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        internal static void Clear()
        {
            prefs = new Dictionary<string, string>();
        }
    }
}
