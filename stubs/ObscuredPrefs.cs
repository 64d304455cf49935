// Stand-in for the anti-cheat plug-in's protected player prefs
// (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs): a key-value store written to a file on
// Save() and read back on the next run. The file is a setting: path.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static string _Path = "prefs.txt";
        static Dictionary<string, string> _Values;

        /// <summary>The file the values are kept in; setting it reads that file on next use.</summary>
        public static string path
        {
            get => _Path;
            set { _Path = value; _Values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (_Values == null)
                {
                    _Values = new Dictionary<string, string>();
                    if (File.Exists(_Path))
                    {
                        foreach (string line in File.ReadAllLines(_Path).Where(l => l.Contains('\t')))
                            _Values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                    }
                }
                return _Values;
            }
        }

        static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => Get(key) is string v ? v == "1" : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetBool(string key, bool value) => Values[key] = value ? "1" : "0";
        public static void Save() => File.WriteAllLines(_Path, Values.Select(p => p.Key + "\t" + p.Value));
    }
}
