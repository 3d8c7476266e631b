// Stand-in for the Unity engine: Time (advanced by the host's frames), Input (touches and keys
// injected by the host), Screen, Debug (standard output), Application, PlayerPrefs (a file under
// persistentDataPath), Resources (files beside the program and prefabs registered by the host)
// and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static double realtime, scaledTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)realtime;
        public static float time => (float)scaledTime;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            realtime += dt;
            scaledTime += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum KeyCode { None, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        /// <summary>
        /// The mouse is never pressed and always sits at zero here, unlike Unity, which reports the
        /// real pointer.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void NextFrame()
        {
            touchList.Clear();
            keysUp.Clear();
            keysUp.UnionWith(keysDown);
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size and density, unlike Unity, which reports the display the game runs
        /// on.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 320;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static int GetInt(string key, int defaultValue = 0)
            => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static string GetString(string key, string defaultValue = "")
            => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                var file = Path.Combine(Folder, path);
                var dir = Path.GetDirectoryName(file);
                var match = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => f).FirstOrDefault()
                    : null;
                return match == null ? null : new TextAsset(File.ReadAllText(match)) { name = Path.GetFileName(path) } as T;
            }
            // Any path gives a new sprite, even one with no file, unlike Unity, which returns null
            // for a missing asset.
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = path } as T;
            if (!prefabs.TryGetValue(path, out var prefab)) return null;
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object)) return prefab as T;
            return prefab.GetComponent<T>();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public properties are filled too and private SerializeField fields are not, unlike
        /// Unity's JsonUtility, which reads only public fields and fields marked SerializeField.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { name = $"RenderTexture {width}x{height}"; }
    }

    public class AudioClip : Object { }
}
