// Stand-in for the Unity engine's platform services: Debug (log lines on standard output),
// Application, Screen, Input (driven by the host's typed commands), PlayerPrefs (a key/value file
// under the data folder), Gizmos and LayerMask. Written from the game's calls; not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class Logger
    {
        public void Log(LogType type, string tag, object message) => Debug.Write(type, tag + ": " + message);
    }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored in this stub, unlike Unity, which uses it to highlight
        /// that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        /// <summary>
        /// Debug line drawing does nothing in this stub, unlike Unity, which draws the lines in the
        /// scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration = 0) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }

        internal static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Logged(text, type);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed to listeners is always empty in this stub, unlike Unity, which
        /// passes the captured trace.
        /// </summary>
        internal static void Logged(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        /// <summary>The data folder; the host and each test set it.</summary>
        public static string persistentDataPath { get; set; } = Path.GetFullPath("data");
        /// <summary>
        /// A fixed value in this stub, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static string bundleIdentifier { get; set; } = "com.example.drawinggame";
        public static string identifier => bundleIdentifier;
        /// <summary>
        /// Always reports a local network in this stub, unlike Unity, which reports the device's
        /// real reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Records and prints the address instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
        /// <summary>
        /// Only sets a flag and prints in this stub, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public class WWW
    {
        /// <summary>Escapes a string for a URL, spaces as "+", as the engine does.</summary>
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub, unlike Unity, which reports the current window or display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum KeyCode { None, Escape, Space, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>One pointer (finger or mouse) and the back key, set by the host each frame.</summary>
    public static class Input
    {
        // Finger 0 is the host's pointer (also the mouse); finger 1 a second finger on the screen.
        static readonly bool[] down = new bool[2], wasDown = new bool[2];
        static readonly Vector2[] pointer = new Vector2[2], lastPointer = new Vector2[2];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool backButtonLeavesApp { get; set; }

        /// <summary>The host's pointer for this frame: where it is and whether it is pressed.</summary>
        public static void SetPointer(Vector2 position, bool pressed) => SetPointer(0, position, pressed);
        /// <summary>A finger of the host's for this frame (0 the pointer, 1 a second finger).</summary>
        public static void SetPointer(int finger, Vector2 position, bool pressed)
        {
            pointer[finger] = position;
            down[finger] = pressed;
        }
        /// <summary>The host's key press, seen by GetKeyDown in this frame only.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void Reset()
        {
            for (int f = 0; f < fingers; f++) { down[f] = wasDown[f] = false; pointer[f] = lastPointer[f] = Vector2.zero; }
            keysDown.Clear();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int f = 0; f < fingers; f++) { wasDown[f] = down[f]; lastPointer[f] = pointer[f]; }
        }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && down[0];
        public static Vector3 mousePosition => pointer[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
        public static Touch[] touches =>
            Enumerable.Range(0, fingers).Where(Touching).Select(f => new Touch
            {
                fingerId = f, position = pointer[f], deltaPosition = pointer[f] - lastPointer[f], tapCount = 1,
                phase = down[f] && !wasDown[f] ? TouchPhase.Began : !down[f] ? TouchPhase.Ended
                    : pointer[f] == lastPointer[f] ? TouchPhase.Stationary : TouchPhase.Moved
            }).ToArray();
        internal const int fingers = 2;
        /// <summary>Whether the finger is on the screen this frame or was lifted in it.</summary>
        internal static bool Touching(int finger) => down[finger] || wasDown[finger];
        internal static bool Pressed(int finger) => down[finger];
        internal static bool PressedLastFrame(int finger) => wasDown[finger];
        internal static Vector2 Position(int finger) => pointer[finger];
    }

    /// <summary>A key/value file under the data folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('\t');
                            if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        /// <summary>
        /// Every change is written to the file at once, unlike Unity, which writes on Save or when
        /// the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        internal static void Reset() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Drawing" };
        /// <summary>
        /// Layer names come from a fixed table here, unlike Unity, which reads the project's layer
        /// settings.
        /// </summary>
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }
}
