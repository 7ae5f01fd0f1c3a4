// Stand-in for Unity's PlayerPrefs: a plain-text file of typed lines (kind, key, value), by default
// under the user's config folder as Unity's Linux player keeps them. A test can point it at a file
// of its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "DefaultCompany", "Game", "prefs");
        static Dictionary<string, (char, string)> values;

        /// <summary>The file the values are kept in; setting it reads that file next time.</summary>
        public static string FilePath
        {
            get { return path; }
            set { path = value; values = null; }
        }

        static Dictionary<string, (char, string)> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, (char, string)>();
                    if (File.Exists(path))
                        foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split(new[] { '\t' }, 3)).Where(l => l.Length == 3))
                            values[line[1]] = (line[0][0], line[2]);
                }
                return values;
            }
        }

        static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out (char, string) v) && v.Item1 == kind ? v.Item2 : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = ('i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Values[key] = ('f', value.ToString("R", CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Newlines become spaces here, so the stored string can differ from the one set, where
        /// Unity keeps it as given.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = ('s', value.Replace('\n', ' ')); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(p => p.Value.Item1 + "\t" + p.Key + "\t" + p.Value.Item2));
        }
    }
}
