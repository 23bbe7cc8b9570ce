// Stand-in for the Unity engine, not the engine: time, input, logging, application, scenes,
// resources, JSON and the inspector attributes the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;
        internal static void Reset() { time = deltaTime = 0f; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Space, Return, Escape
    }

    /// <summary>The host sets axes, buttons, keys and mouse buttons; the Down and Up reads hold for the one frame of the change.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), lastFrame = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition;

        internal static void Reset() { axes.Clear(); held.Clear(); lastFrame.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (string k in held) if (!lastFrame.Contains(k)) down.Add(k);
            foreach (string k in lastFrame) if (!held.Contains(k)) up.Add(k);
            lastFrame.Clear();
            lastFrame.UnionWith(held);
        }

        static void Set(string key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool pressed) { Set("button:" + name, pressed); }
        public static void SetKey(KeyCode key, bool pressed) { Set("key:" + key, pressed); }
        public static void SetMouseButton(int button, bool pressed) { Set("mouse:" + button, pressed); }

        /// <summary>
        /// An axis the host never set reads 0 here, and GetAxis returns the set value unsmoothed,
        /// the same as GetAxisRaw. Unity throws for an axis that is not set up in its input
        /// settings and smooths GetAxis for keys.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        /// <summary>
        /// A button name that was never set reads false here, while Unity throws for a button that
        /// is not set up.
        /// </summary>
        public static bool GetButton(string name) { return held.Contains("button:" + name); }
        public static bool GetButtonDown(string name) { return down.Contains("button:" + name); }
        public static bool GetButtonUp(string name) { return up.Contains("button:" + name); }
        public static bool GetKey(KeyCode key) { return held.Contains("key:" + key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains("key:" + key); }
        public static bool GetMouseButton(int button) { return held.Contains("mouse:" + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse:" + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains("mouse:" + button); }
    }

    /// <summary>Writes to Player.log in Application.persistentDataPath, not to the console.</summary>
    public static class Debug
    {
        static StreamWriter log;
        static string logPath;

        public static void Log(object message) { Write(message); }
        public static void LogError(object message) { Write("Error: " + message); }
        /// <summary>
        /// Empty in this stub; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(object message)
        {
            string path = Path.Combine(Application.persistentDataPath, "Player.log");
            if (path != logPath)
            {
                Flush();
                Directory.CreateDirectory(Application.persistentDataPath);
                log = new StreamWriter(path, true);
                logPath = path;
            }
            log.WriteLine(message);
        }

        internal static void Flush() { log?.Dispose(); log = null; logPath = null; }
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>A folder the host may set; by default one under the system's temporary folder.</summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin"); }
            set { dataPath = value; }
        }
        public static int loadedLevel { get { return Host.activeSceneIndex; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static void Quit() { Host.QuitRequested = true; }
    }

    /// <summary>Loads the assets shipped under the game's Resources folder (copied beside the program), once each.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void UnloadAll() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out Object cached)) return cached as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            // Only ScriptableObject types load here, from a simple line format. Unity's
            // Resources.Load also loads textures, prefabs and other asset types.
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return null;
            var asset = ScriptableObject.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            // An asset file lists its serialized fields as "  Name: value" lines.
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (!line.StartsWith("  ") || line.StartsWith("   ") || colon < 0) continue;
                FieldInfo field = typeof(T).GetField(line.Substring(2, colon - 2).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) field.SetValue(asset, Parse(line.Substring(colon + 1).Trim(), field.FieldType));
            }
            loaded[path] = asset;
            return (T)(Object)asset;
        }

        static object Parse(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.ToObject(type, int.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(bool)) return text == "1" || text == "true";
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Writes and reads an object's public and [SerializeField] fields.</summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        public static string ToJson(object obj)
        {
            var json = new JsonObject();
            // Each value goes through System.Text.Json, which by default writes a nested object's
            // public properties and not its fields. Unity's JsonUtility writes the serializable
            // fields of nested classes.
            foreach (FieldInfo f in Fields(obj.GetType())) json[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType);
            return json.ToJsonString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonObject values = JsonNode.Parse(json).AsObject();
            foreach (FieldInfo f in Fields(objectToOverwrite.GetType()))
                if (values.TryGetPropertyValue(f.Name, out JsonNode node) && node != null)
                    f.SetValue(objectToOverwrite, node.Deserialize(f.FieldType));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load takes effect at the end of the frame: the scene the host registered under that name is built.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex)
        {
            string name = Host.SceneName(sceneBuildIndex);
            if (name == null) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            else Host.RequestScene(name);
        }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene, buildIndex = Host.activeSceneIndex }; }
    }
}
