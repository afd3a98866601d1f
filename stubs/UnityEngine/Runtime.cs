// Stand-in for the Unity engine (UnityEngine): time, input, screen, player prefs, resources, application,
// debug log, attributes, materials, renderers, textures and lightmap settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Time advances 1/60 s a frame; FixedUpdate steps are 0.02 s.
    public static class Time
    {
        private static double s_Time, s_Fixed;
        private static float s_Delta;
        private static int s_Frame;
        private static bool s_InFixed;
        internal static double levelLoadTime;
        private const float FrameTime = 1f / 60f;

        public static float time { get { return (float)timeAsDouble; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
        /// <summary>
        /// This is the simulated time that moves on 1/60 s each frame, not wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Time; } }
        public static float timeSinceLevelLoad { get { return (float)(timeAsDouble - levelLoadTime); } }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get { return s_Frame; } }

        internal static double timeAsDouble { get { return s_InFixed ? s_Fixed : s_Time; } }

        internal static void BeginFrame()
        {
            s_Frame++;
            s_Delta = FrameTime;
            s_Time += s_Delta;
        }

        internal static bool NextFixedStep()
        {
            s_InFixed = s_Fixed + fixedDeltaTime <= s_Time + 1e-7;
            if (s_InFixed) s_Fixed += fixedDeltaTime;
            return s_InFixed;
        }

        internal static void EndFixedSteps() { s_InFixed = false; }

        internal static void Reset()
        {
            s_Time = s_Fixed = levelLoadTime = 0;
            s_Delta = 0f;
            s_Frame = 0;
            s_InFixed = false;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    // Reads the state that EngineHost sets; a press or release shows for one frame.
    public static class Input
    {
        internal static Vector3 mouse;
        private static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool anyKey { get { return keys.Count > 0 || held[0] || held[1] || held[2]; } }

        /// <summary>
        /// An axis never set gives 0 here, while Unity throws for an axis that is not set up in its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        internal static void SetMouseButton(int button, bool isDown)
        {
            if (isDown && !held[button]) down[button] = true;
            if (!isDown && held[button]) up[button] = true;
            held[button] = isDown;
        }

        internal static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(held, 0, 3);
            axes.Clear();
            mouse = Vector3.zero;
            Screen.width = 1280;
            Screen.height = 720;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }

        static Screen()
        {
            width = 1280;
            height = 720;
        }
    }

    // A key-value store kept in memory; Save writes it to EngineHost.PrefsFile when one is named.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get<int>(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get<float>(key, defaultValue); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get<string>(key, defaultValue); }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static void DeleteAll() { store.Clear(); }

        private static T Get<T>(string key, T defaultValue)
        {
            object v;
            return store.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(file)) return;
            LitJson.JsonData root = new LitJson.JsonData();
            root.SetJsonType(LitJson.JsonType.Object);
            foreach (KeyValuePair<string, object> pair in store)
            {
                LitJson.JsonData entry = new LitJson.JsonData();
                if (pair.Value is int) entry["i"] = (int)pair.Value;
                else if (pair.Value is float) entry["f"] = (double)(float)pair.Value;
                else entry["s"] = (string)pair.Value;
                root[pair.Key] = entry;
            }
            File.WriteAllText(file, root.ToJson());
        }

        internal static void Load()
        {
            store.Clear();
            LitJson.JsonData root = LitJson.JsonMapper.ToObject(File.ReadAllText(file));
            foreach (string key in root.Keys)
            {
                LitJson.JsonData entry = root[key];
                if (entry.ContainsKey("i")) store[key] = (int)entry["i"];
                else if (entry.ContainsKey("f")) store[key] = (float)(double)entry["f"];
                else store[key] = (string)entry["s"];
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;
        internal TextAsset(string name, string text)
        {
            this.name = name;
            m_Text = text;
        }
        public string text { get { return m_Text; } }
    }

    // Text assets are the files Resources/<path>.json (or .txt) beside the running program; any other asset is
    // the object that EngineHost.RegisterPrefab put at that path.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        private static Object Load(string path, Type type)
        {
            Object p;
            if (Engine.prefabs.TryGetValue(path, out p) && !Object.IsNull(p))
            {
                if (type.IsInstanceOfType(p)) return p;
                GameObject go = p is Component ? ((Component)p).gameObject : p as GameObject;
                if (go != null && type == typeof(GameObject)) return go;
                if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new string[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
            }
            return null;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        /// <summary>
        /// Always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always reports a local network link, whatever the machine's real connection, unlike
        /// Unity.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // The scene is swapped in at the end of this frame; the operation is done from then on.
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.QueueLoad(levelName, true); }
    }

    // Writes to standard error, so the host's standard output stays the game's screen.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// Internal here, while Unity's Debug.LogWarning and Debug.LogException are public.
        /// </summary>
        internal static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        internal static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    // Declares no AttributeUsage, as Unity's, so it is valid on a class too.
    public sealed class SerializeField : Attribute
    {
    }

    // AddComponent adds the required component first when it is missing.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        /// <summary>
        /// Takes one type only; Unity's RequireComponent also has two- and three-type constructors.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// The size is dropped; Unity's Texture2D keeps it in its width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;

        public Material() { }
        internal Material(Material source)
        {
            name = source.name;
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            offsets.TryGetValue(name, out v);
            return v;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        private bool instanced;

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }

        // The renderer's own copy of its material, made on first use.
        public Material material
        {
            get
            {
                if (!instanced && m_Material != null)
                {
                    m_Material = new Material(m_Material);
                    m_Material.name += " (Instance)";
                }
                instanced = true;
                return m_Material;
            }
        }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public enum LightmapsMode
    {
        CombinedDirectional = 1
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; }
        public static LightmapsMode lightmapsMode { get; set; }
    }
}
