// Stand-in for Unity's runtime services: Time, Input, Screen, Application, Debug, PlayerPrefs
// (kept in a file in Application.persistentDataPath), Resources (blank placeholders found under
// Resources/ beside the program), AsyncOperation and scene management.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float m_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>Scaled game time since the world was reset.</summary>
        public static float time { get; private set; }
        public static float timeScale { get => m_TimeScale; set => m_TimeScale = Math.Max(0f, value); }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0f;
            m_TimeScale = 1f;
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * m_TimeScale;
            time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Pointer and touches as the host sets them.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        /// <summary>
        /// Unity's currentResolution is the display's mode, which can differ from the window; this
        /// stub always echoes Screen.width and Screen.height.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum SystemLanguage { English, Russian, German, French, Spanish, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");

        /// <summary>The old loading call: the same as SceneManager.LoadSceneAsync.</summary>
        public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.Add(message?.ToString());
        public static void LogError(object message) => Host.Log.Add("ERROR " + message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view while the editor
        /// runs.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Keys of int, float or string kept in memory; Save writes them to a file that the next run reads back.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        /// <summary>
        /// In this stub prefs reach the file only through Save; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines, Encoding.UTF8);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
    }

    /// <summary>Loads blank placeholders: a file named after the path under Resources/ beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, file + ".*").Any()) return null;
            if (systemTypeInstance == typeof(Sprite))
                return Sprite.Create(new Texture2D(1, 1) { name = file }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), file);
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                return new Texture2D(1, 1) { name = file };
            // Types other than Sprite, Texture2D and Texture give null here even when a matching
            // file exists, while Unity loads any asset type.
            return null;
        }
        /// <summary>
        /// Unity's one-argument Load returns whatever asset sits at the path; this stub asks for a
        /// Sprite.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(Sprite));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        internal float m_Progress;

        public bool allowSceneActivation { get; set; } = true;
        public float progress => m_Progress;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Loads a scene over a few frames: progress rises to 0.9, then it waits for allowSceneActivation.</summary>
    public static class SceneManager
    {
        internal static int activeIndex = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            World.loads.Add(op);
            return op;
        }

        /// <summary>The only loaded scene cannot be unloaded: as Unity, this returns null.</summary>
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            // The index is ignored and null always comes back; Unity unloads the scene when
            // another scene stays loaded.
            Debug.Log("Unloading the last loaded scene is not supported.");
            return null;
        }
    }
}
