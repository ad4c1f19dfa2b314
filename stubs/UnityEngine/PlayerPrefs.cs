// Stand-in for the engine's saved preferences: kept in <DataPath>/prefs.txt, one "int key=value" or "string key=value" a line.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(EngineHost.DataPath, "prefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = Read();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Each set or delete writes the whole file at once; Unity keeps changes in memory
            // until Save is called or the application quits.
            Values[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            StringBuilder file = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "int" : "string";
                file.Append(kind + " " + pair.Key + "=" + Escape(pair.Value.ToString()) + "\n");
            }
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, file.ToString());
        }

        // Drops what was read, so the next use reads the file again (EngineHost.Reset).
        internal static void Forget()
        {
            values = null;
        }

        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> read = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
                return read;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int space = line.IndexOf(' ');
                int eq = line.IndexOf('=');
                if (space < 0 || eq < space)
                    continue;
                string key = line.Substring(space + 1, eq - space - 1);
                string value = Unescape(line.Substring(eq + 1));
                if (line.StartsWith("int "))
                    read[key] = int.Parse(value);
                else
                    read[key] = value;
            }
            return read;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    result.Append(text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i]);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }
    }
}
