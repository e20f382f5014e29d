// Stand-in for the Unity engine's services (Time, Input, Screen, Application, SceneManager,
// PlayerPrefs, Resources, Debug, yield instructions, assets and renderers): the members the game's
// scripts call. Settings: SOLITAIRE_DATA (data folder: PlayerPrefs file, Application.dataPath),
// SOLITAIRE_RESOURCES (the src/Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Time.timeScale is never applied here: Advance stores the step as given, so deltaTime is
        /// not scaled as it is in Unity.
        /// </summary>
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static float levelStart;
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
        /// <summary>
        /// Unlike Unity, where this runs on real time independent of timeScale, this returns the
        /// same time the game advances.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { time = deltaTime = levelStart = 0; frameCount = 0; }
    }

    public enum KeyCode { None = 0, Escape = 27, Return = 13, Space = 32, Backspace = 8 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Set by the Player's script: one frame of button, key or touch.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<int> buttonsDown = new HashSet<int>();
        public static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        public static readonly HashSet<int> buttonsUp = new HashSet<int>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> touchList = new List<Touch>();
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Reads keysDown, which EndFrame clears every frame, so this is true only on the frame a
        /// key goes down. In Unity, GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        internal static void EndFrame() { buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear(); touchList.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 size, where Unity reports the real window or display size.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// Always false, and the platform above is fixed to Android, unlike Unity, which reports
        /// where it runs.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static readonly List<string> openedUrls = new List<string>();
        public static string dataPath { get { return Settings.DataFolder; } }
        public static string persistentDataPath { get { return Settings.DataFolder; } }
        public static string loadedLevelName { get { return Engine.LoadedScene; } }

        public static void LoadLevel(string name) { Engine.QueueLoad(name, false, null); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true, null); }
        public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation(); Engine.QueueLoad(name, false, op); return op; }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { AsyncOperation op = new AsyncOperation(); Engine.QueueLoad(name, true, op); return op; }
        /// <summary>
        /// The URL is only recorded and logged; no browser opens, as it would in Unity.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("[OpenURL] " + url); }
        public static void Quit() { Debug.Log("[Application] Quit"); Engine.QuitRequested = true; }
    }

    /// <summary>The folders the stand-in reads its settings from.</summary>
    public static class Settings
    {
        static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string here = "") { return Path.GetDirectoryName(here) ?? ""; }
        public static string DataFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SOLITAIRE_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "solitaire-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string ResourcesFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SOLITAIRE_RESOURCES");
                if (!string.IsNullOrEmpty(dir)) return dir;
                // Upward from the program, the working folder, then this source file (an --artifacts-path build).
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), SourceFolder() })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src", "Resources");
                return "Resources";
            }
        }
    }

    namespace SceneManagement
    {
        public enum LoadSceneMode { Single, Additive }
        public static class SceneManager
        {
            public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
            public static void LoadScene(string name, LoadSceneMode mode) { Engine.QueueLoad(name, mode == LoadSceneMode.Additive, null); }
            public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
            public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
            {
                AsyncOperation op = new AsyncOperation();
                Engine.QueueLoad(name, mode == LoadSceneMode.Additive, op);
                return op;
            }
        }
    }

    /// <summary>Kept in an XML file in the data folder, so a save survives the next run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Settings.DataFolder, "PlayerPrefs.xml"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (XElement e in XDocument.Load(FilePath).Root.Elements("pref"))
                            values[(string)e.Attribute("key")] = (string)e.Attribute("value");
                }
                return values;
            }
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        /// <summary>
        /// Every Set writes the whole file at once. Unity writes its prefs on Save or on quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            new XDocument(new XElement("prefs", Values.Select(kv => new XElement("pref", new XAttribute("key", kv.Key), new XAttribute("value", kv.Value ?? ""))))).Save(FilePath);
        }
        /// <summary>Reads the file again (a new run).</summary>
        public static void Reload() { values = null; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>A real PNG of the texture's size (RGB, 8 bits); nothing is rendered here, so its pixels are blank.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Optimal, true))
                z.Write(new byte[(width * 3 + 1) * height]);    // each row: filter 0, then its pixels
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Length, type, data and the CRC-32 of type and data.
        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(chunk.Length - 4), ~crc);
            png.Write(chunk);
        }
        /// <summary>
        /// Both bodies are empty, so nothing is read or uploaded. In Unity, ReadPixels copies from
        /// the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }
    public enum TextureFormat { RGB24, RGBA32 }
    /// <summary>
    /// Any name gives a new shader. Unity returns null for a shader it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only the name and the main texture are copied; the shader and color are not, whereas
        /// Unity copies all of a material's properties.
        /// </summary>
        public Material(Material source) { name = source?.name; mainTexture = source?.mainTexture; }
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public static class Resources
    {
        /// <summary>Data files (.xml, .txt) come from src/Resources; anything else is art: a blank placeholder.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
            {
                string file = Path.Combine(Settings.ResourcesFolder, path + ext);
                if (File.Exists(file) && (type == typeof(Object) || type == typeof(TextAsset)))
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            // Any other type that is not found still gets a blank object named after the path,
            // where Unity's Load returns null for a missing asset. A missing data file asked for
            // as TextAsset does give null.
            string leaf = Path.GetFileName(path);
            if (type == typeof(GameObject)) return Prefab(leaf);
            if (type == typeof(Object) || type == typeof(Material)) return new Material { name = leaf };
            if (type == typeof(TextAsset)) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = leaf;
            return blank;
        }
        // A prefab is kept out of the scene; once instantiated it is a blank object.
        static GameObject Prefab(string name) { return new GameObject(name, false) { blank = true, prefab = true }; }
        /// <summary>
        /// Already done when returned; nothing is unloaded.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Jumps from 0 to 1, with no partial progress as in Unity.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 center, size; }
    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.Find("Main Camera").GetComponent<Camera>(); } }
        public float orthographicSize = 320f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        /// <summary>
        /// Only shifts by half the screen size, ignoring the camera's position and
        /// orthographicSize, which Unity's projection uses.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
}

namespace UnityEngine
{
    /// <summary>IMGUI's input event and text style: the game passes them along only.</summary>
    public class Event { public static Event current { get { return null; } } }
    public class GUIStyle { public int fontSize; public Color normalTextColor; }
}
