// Stand-in for Unity's PlayerPrefs: integers kept in memory and, when the environment variable
// PLAYERPREFS_FILE names a file, in that file as key=value lines (loaded at first use, written on
// each change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    {
                        foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split('=')))
                        {
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Unity's SetInt reaches disk only on PlayerPrefs.Save or on quit, but this stub
            // rewrites the whole file on every change, so a crash loses nothing.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            if (!string.IsNullOrEmpty(file))
            {
                File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }
}
