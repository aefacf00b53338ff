// Stand-in for the Unity engine's PlayerPrefs: int and string values kept in a file, so the next
// run resumes the same game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _Values;
        static string _Path = "game.save";

        /// <summary>
        /// The save file; setting it drops what is in memory and reads that file on next use.
        /// </summary>
        public static string FilePath
        {
            get { return _Path; }
            set
            {
                _Path = value;
                _Values = null;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                // Values are read from the file on first use and written only by Save; Unity also
                // writes prefs on a normal quit.
                if (_Values == null)
                {
                    _Values = new Dictionary<string, object>();
                    if (File.Exists(_Path))
                    {
                        foreach (string line in File.ReadAllLines(_Path))
                        {
                            string[] p = line.Split('\t');
                            _Values[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : Uri.UnescapeDataString(p[2]);
                        }
                    }
                }
                return _Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            File.WriteAllLines(_Path, Values.Select(p => p.Key + "\t" + (p.Value is int i
                ? "i\t" + i.ToString(CultureInfo.InvariantCulture)
                : "s\t" + Uri.EscapeDataString((string)p.Value))));
        }
    }
}
