// Stand-in for the Unity engine's assets and saved settings: TextAsset, Resources.Load from the
// output's Resources/ folder (text files become TextAssets, other files blank assets of the asked
// type, a missing path null) and PlayerPrefs, typed per key and saved to a file in a folder that the
// start or a test sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] sTextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

        /// <summary>The Resources folder; by default the one beside the program.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The asset at the path (no extension, relative to the Resources folder), or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object found;
            if (sLoaded.TryGetValue(key, out found)) return found;
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null) return null;
            bool text = sTextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
            Object asset = null;
            // A prefab asked for as GameObject, or a component type, gives null in this stub,
            // unlike Unity, which loads the prefab; any other file that is not text gives a new
            // blank object of the asked type, not the stored asset's data.
            if (text && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (!text && typeof(Object).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract
                && systemTypeInstance.GetConstructor(Type.EmptyTypes) != null && !typeof(Component).IsAssignableFrom(systemTypeInstance)
                && systemTypeInstance != typeof(GameObject))
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
            }
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            sLoaded[key] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Finishes at once in this stub and frees nothing, whereas Unity unloads unused assets
            // asynchronously.
            return new AsyncOperation { isDone = true };
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();
        static bool sLoaded;
        static string sFolder;

        /// <summary>Where the settings file is kept; the start and the tests set it.</summary>
        public static string Folder
        {
            get { return sFolder; }
            set
            {
                sFolder = value;
                sLoaded = false;
            }
        }

        static string FilePath { get { return sFolder == null ? null : Path.Combine(sFolder, "PlayerPrefs.txt"); } }

        internal static void Reset()
        {
            sValues.Clear();
            sLoaded = false;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (!sLoaded)
                {
                    sLoaded = true;
                    sValues.Clear();
                    if (FilePath != null && File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            string key = Unescape(parts[1]), value = Unescape(parts[2]);
                            if (parts[0] == "i") sValues[key] = int.Parse(value, CultureInfo.InvariantCulture);
                            else if (parts[0] == "f") sValues[key] = float.Parse(value, CultureInfo.InvariantCulture);
                            else sValues[key] = value;
                        }
                    }
                }
                return sValues;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            // While no folder is set, Save writes nothing in this stub, so the values are lost
            // when the program ends; Unity writes them to its own platform store.
            if (FilePath == null) return;
            Directory.CreateDirectory(sFolder);
            var lines = Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
                + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
