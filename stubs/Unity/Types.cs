// Stand-in for Unity: value types, attributes, application, debug, PlayerPrefs (kept in a file), Resources (read from a
// folder beside the program) and the components that the project's code reads or sets. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1f, 1f, 1f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }
    public enum SystemLanguage { English, Spanish }
    public enum KeyCode { None, Escape }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "LORDEREL";

        public static string persistentDataPath =>
            $"{Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)}/.config/unity3d/{companyName}/{productName}";

        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        private static string _path;
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Application.persistentDataPath + "/prefs";
                if (_path != path)
                {
                    _path = path;
                    _values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllLines(_path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.* beside the program; only text assets are served.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from a PNG header; no pixels are decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, name = $"{texture.width}x{texture.height}" };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}

namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : Attribute { }
}
