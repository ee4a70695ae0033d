// Stand-in for the Unity engine: PlayerPrefs (a dictionary kept in a file under the host's persistent data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private static Dictionary<string, string> s_Values;

        // One line per key: key, a tab, the value in base64 (UTF-8).
        private static string FilePath { get { return Path.Combine(UnityPlayer.PersistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_Values[line.Substring(0, tab)] = Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(tab + 1)));
                    }
                return s_Values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            if (s_Values == null) return;
            Directory.CreateDirectory(UnityPlayer.PersistentDataPath);
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in s_Values)
                sb.Append(kv.Key).Append('\t').Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(kv.Value))).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        // Unsaved changes are dropped; the next use reads the file again.
        internal static void Unload() { s_Values = null; }
    }
}
