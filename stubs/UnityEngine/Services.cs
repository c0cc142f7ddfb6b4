// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Resources (what the host
// registered), PlayerPrefs (kept in the host's file), Debug (to the host's log) and Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        // What the host registered under that path (HeadlessPlayer.RegisterResource), if it is a T; else null.
        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            Object asset;
            return path != null && Engine.s_Resources.TryGetValue(path, out asset) ? asset : null;
        }
    }

    // Typed values: a Get of another type than was set gives the default. Save writes the file at
    // HeadlessPlayer.PrefsPath (one "type<TAB>key<TAB>value" line per key, with \ escapes).
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        internal static string s_Path;

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            s_Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value ?? "";
        }

        public static void Save()
        {
            // When Load has not set a path, Save writes nothing and the values last only in
            // memory, whereas Unity always writes PlayerPrefs to the platform's storage.
            if (string.IsNullOrEmpty(s_Path))
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in s_Values)
            {
                string type = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
                string value = entry.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string directory = Path.GetDirectoryName(Path.GetFullPath(s_Path));
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(s_Path, text.ToString(), Encoding.UTF8);
        }

        // Forgets the values in memory, then reads the file at path if there is one.
        internal static void Load(string path)
        {
            s_Path = path;
            s_Values.Clear();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "f":
                        s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        s_Values[key] = value;
                        break;
                }
            }
        }

        internal static void Reset()
        {
            s_Values.Clear();
            s_Path = null;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char next = s[i];
                    result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }

    // Writes to HeadlessPlayer.Log, one line per message.
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Write("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }

        private static void Write(string line)
        {
            System.IO.TextWriter log = HeadlessPlayer.Log;
            // If the host has set no HeadlessPlayer.Log, every message is silently dropped; Unity
            // always sends messages to its console and log file, with a stack trace.
            if (log != null)
            {
                log.WriteLine(line);
            }
        }
    }

    public static class Application
    {
        public static bool isPlaying
        {
            // This stub always returns true; in Unity it is false in the Editor outside Play mode.
            get { return true; }
        }
    }
}
