// Stand-in for Unity: time, input, the application, prefs, camera, sound, assets and the animator, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, KeypadEnter,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Keys and mouse buttons (Mouse0, Mouse1, Mouse2) are held for a frame as the host gives them to Engine.Frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        internal static void NextFrame(params KeyCode[] keys)
        {
            last = held;
            held = new HashSet<KeyCode>(keys);
        }

        internal static bool WasHeld(KeyCode key) => last.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        /// <summary>
        /// This list is always empty here, as if no controller were connected.
        /// </summary>
        public static string[] GetJoystickNames() => new string[0];
        /// <summary>
        /// This returns the raw -1, 0 or 1 value with none of the smoothing Unity gives GetAxis.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        /// <summary>
        /// Only the arrow keys count here; Unity's default axes also read A, D, W and S.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, OSXPlayer, OSXEditor, LinuxPlayer, LinuxEditor, IPhonePlayer, Android, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate = -1;

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// Both overloads draw nothing here; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in the file that path names, one "key type value" line each; setting path loads that file.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                prefs.Clear();
                if (!File.Exists(file)) return;
                foreach (string[] parts in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                {
                    prefs[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                        : parts[1] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
                }
            }
        }

        static PlayerPrefs()
        {
            path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        }

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();

        public static void Save() => File.WriteAllLines(file, prefs.Select(p =>
            p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => Engine.LiveObjects().Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// The camera is treated as orthographic and unrotated; Unity also handles perspective and
        /// rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - pixelWidth / 2f) * unitsPerPixel, centre.y + (position.y - pixelHeight / 2f) * unitsPerPixel, centre.z + position.z);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound is played, and isPlaying stays true until Stop; Unity clears it when a clip
        /// that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GridBrushBase : ScriptableObject { }

    /// <summary>
    /// Keeps its parameters. The host stands in for the animation assets with AddEvent: when a parameter takes a
    /// value, the clip's events are sent to this object at their times, as Unity's animation events are.
    /// </summary>
    public class Animator : Behaviour
    {
        List<(string parameter, object value, string function, float time)> events = new List<(string, object, string, float)>();
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] List<(float at, string parameter, string function)> pending = new List<(float, string, string)>();

        public void AddEvent(string parameter, object value, string function, float time) => events.Add((parameter, value, function, time));

        public void SetInteger(string name, int value) => Set(name, value, false);
        public void SetBool(string name, bool value) => Set(name, value, false);
        public void SetTrigger(string name) => Set(name, true, true);
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;

        void Set(string name, object value, bool trigger)
        {
            object old = parameters.TryGetValue(name, out object v) ? v : value is int ? 0 : (object)false;
            parameters[name] = value;
            if (!trigger && old.Equals(value)) return;
            pending.RemoveAll(p => p.parameter == name);
            foreach (var e in events.Where(e => e.parameter == name && e.value.Equals(value))) pending.Add((Time.time + e.time, name, e.function));
        }

        internal void Tick()
        {
            foreach (var due in pending.Where(p => p.at <= Time.time + 1e-5f).OrderBy(p => p.at).ToList())
            {
                pending.Remove(due);
                gameObject.SendMessage(due.function);
            }
        }
    }
}
