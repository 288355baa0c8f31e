// Stand-in for the Unity engine's value types and services (time, input, device, screen, resources,
// saved preferences, web requests, audio and animation components), as far as the game calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black => new Color(0, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The upper bound is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => Engine.time;
        public static int frameCount => Engine.frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum SystemLanguage { English, Korean, Unknown }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
        public static string dataPath => AppContext.BaseDirectory;
        public static string version = "1.0.0";
        public static int targetFrameRate = -1;

        // The device's language is the process's culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        // True during the frame after the host pressed the key.
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture2D : Object
    {
        public byte[] bytes;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
    }

    public class Animation : Behaviour
    {
        public string currentClip { get; private set; }

        public void Play(string animation) => currentClip = animation;
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // A GET of its URL, done in the background.
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly System.Threading.Tasks.Task<byte[]> request;

        public WWW(string url) => request = client.GetByteArrayAsync(url);

        public bool isDone => request.IsCompleted;
        public string error => request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message ?? "not done";
        public string text => error == null ? System.Text.Encoding.UTF8.GetString(request.Result) : "";
        public Texture2D texture => error == null ? new Texture2D { bytes = request.Result } : null;

        public void Dispose()
        {
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The game's Resources folder.
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        // The host registers the objects a prefab holds under the prefab's path.
        public static void Register(string path, GameObject prefab)
        {
            foreach (var g in Engine.Tree(prefab)) g.isAsset = true;
            assets[path] = prefab;
        }

        // A registered prefab, or a file of the folder: text as TextAsset, sound as AudioClip,
        // image as Texture2D.
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out var asset)) return asset;
            var dir = Path.Combine(root, Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var name = Path.GetFileName(path);
            switch (Path.GetExtension(file))
            {
                case ".json":
                case ".txt":
                    return assets[path] = new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".png":
                    return assets[path] = new Texture2D { name = name, bytes = File.ReadAllBytes(file) };
                default:
                    return assets[path] = new AudioClip { name = name };
            }
        }
    }

    // Kept in a file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads up to 0.9, then waits for allowSceneActivation before the scene replaces the old one.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }
}
