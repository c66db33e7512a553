using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does the engine's part: sets the data folder, registers the scene builders, loads the first
    /// scene, and turns typed commands into frames, touches, clicks and key presses.
    /// </summary>
    public class GameHost
    {
        readonly List<Action> inputThisFrame = new List<Action>();
        public bool Quit { get; private set; }

        public GameHost(string dataPath)
        {
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Statics.Restore();
            Engine.Reset();
            Animator.ClearEvents();
            UnityEngine.Random.InitState(1);
            Scenes.Register();
            Engine.BeforeFrame += () =>
            {
                var list = inputThisFrame.ToList();
                inputThisFrame.Clear();
                foreach (var a in list) a();
            };
            Engine.LoadNow(Scenes.Splash);
        }

        /// <summary>Runs one command line; false when it is not understood.</summary>
        public bool Run(string line)
        {
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return true;
            float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
            string Rest(int i) => string.Join(" ", a.Skip(i));
            switch (a[0])
            {
                case "wait": Engine.Run(F(1)); return true;
                case "tap": Touch(new Vector2(F(1), F(2)), new Vector2(F(1), F(2)), 0.1f); return true;
                case "hold": Touch(new[] { new Vector2(F(1), F(2)), new Vector2(F(1), F(2)) }, F(3), a.Length > 5 ? new Vector2(F(4), F(5)) : (Vector2?)null); return true;
                case "drag": Touch(Enumerable.Range(0, (a.Length - 2) / 2).Select(i => new Vector2(F(1 + 2 * i), F(2 + 2 * i))).ToArray(), F(a.Length - 1)); return true;
                case "click": Click(Rest(1)); return true;
                case "press": Press(string.Join(" ", a.Skip(1).Take(a.Length - 2)), F(a.Length - 1)); return true;
                case "type": Type(a[1], Rest(2)); return true;
                case "key": Key(a[1]); return true;
                case "show": Console.WriteLine(Show(Rest(1))); return true;
                case "scenes": Console.WriteLine(LoadedScenes()); return true;
                case "pause": Engine.BroadcastAll("OnApplicationPause", true); Engine.Frame(); return true;
                case "resume": Engine.BroadcastAll("OnApplicationPause", false); Engine.Frame(); return true;
                case "quit": Engine.BroadcastAll("OnApplicationQuit", null); Quit = true; return true;
                default: Console.WriteLine("unknown command: " + line); return false;
            }
        }

        /// <summary>A finger down at one point, moved to another over the seconds, then lifted.</summary>
        void Touch(Vector2 from, Vector2 to, float seconds) => Touch(new[] { from, to }, seconds);

        /// <summary>A finger down at the first point, moved through the others at an even speed over
        /// the seconds (a path of several points traces a curve), then lifted at the last; with a
        /// second point, a second finger taps there (0.1 s) halfway through.</summary>
        void Touch(Vector2[] path, float seconds, Vector2? second = null)
        {
            float length = 0;
            for (int k = 1; k < path.Length; k++) length += (path[k] - path[k - 1]).magnitude;
            int frames = Math.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime));
            for (int i = 0; i <= frames; i++)
            {
                // Walks the path to the distance this frame has covered.
                float left = length * i / frames;
                var p = path[0];
                for (int k = 1; k < path.Length; k++)
                {
                    float step = (path[k] - path[k - 1]).magnitude;
                    if (left <= step || k == path.Length - 1) { p = step == 0 ? path[k] : Vector2.Lerp(path[k - 1], path[k], Mathf.Min(1, left / step)); break; }
                    left -= step;
                }
                inputThisFrame.Add(() => Input.SetPointer(p, true));
                int tap = i - frames / 2;
                if (second != null && tap >= 0 && tap <= 6) inputThisFrame.Add(() => Input.SetPointer(1, second.Value, tap < 6));
                Engine.Frame();
            }
            inputThisFrame.Add(() => Input.SetPointer(path[path.Length - 1], false));
            if (second != null) inputThisFrame.Add(() => Input.SetPointer(1, second.Value, false));
            Engine.Frame();
        }

        /// <summary>A Button's onClick, with a touch at the button (pressed one frame, clicked on release).</summary>
        void Click(string name)
        {
            var g = Find(name, true);
            var button = g?.GetComponent<Button>();
            if (button == null) { Console.WriteLine("no active button: " + name); return; }
            Vector2 p = ScreenOf(g);
            inputThisFrame.Add(() => Input.SetPointer(p, true));
            Engine.Frame();
            inputThisFrame.Add(() => { Input.SetPointer(p, false); button.Press(); });
            Engine.Frame();
        }

        void Press(string name, float seconds)
        {
            var g = Find(name, true);
            var trigger = g?.GetComponent<EventTrigger>();
            if (trigger == null) { Console.WriteLine("no active event trigger: " + name); return; }
            Vector2 p = ScreenOf(g);
            inputThisFrame.Add(() => { Input.SetPointer(p, true); trigger.Send(EventTriggerType.PointerDown, p); });
            Engine.Run(seconds);
            inputThisFrame.Add(() => { Input.SetPointer(p, false); trigger.Send(EventTriggerType.PointerUp, p); });
            Engine.Frame();
        }

        void Type(string name, string text)
        {
            var field = Find(name, true)?.GetComponent<InputField>();
            if (field == null) { Console.WriteLine("no active input field: " + name); return; }
            inputThisFrame.Add(() => field.Type(text));
            Engine.Frame();
        }

        void Key(string key)
        {
            var k = (KeyCode)Enum.Parse(typeof(KeyCode), key);
            inputThisFrame.Add(() => Input.PressKey(k));
            Engine.Frame();
        }

        /// <summary>An object by name or "/root/child" path, the active one first.</summary>
        public static GameObject Find(string name, bool activeOnly = false)
        {
            var all = Engine.Objects().Where(g => Matches(g, name)).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? (activeOnly ? null : all.FirstOrDefault());
        }

        static bool Matches(GameObject g, string name)
        {
            if (!name.Contains("/")) return g.name == name;
            string path = g.name;
            for (var t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return ("/" + path).EndsWith("/" + name.TrimStart('/')) && (!name.StartsWith("/") || "/" + path == name);
        }

        /// <summary>The camera drawn on top: the enabled one of greatest depth.</summary>
        static Camera TopCamera() =>
            UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth).FirstOrDefault();

        /// <summary>Screen pixels: UI under a canvas is laid out in them; world objects go through the top camera.</summary>
        public static Vector2 ScreenOf(GameObject g)
        {
            if (g.transform is RectTransform && g.GetComponentInParent<Canvas>() != null) return g.transform.position;
            var cam = TopCamera();
            return cam == null ? (Vector2)g.transform.position : (Vector2)cam.WorldToScreenPoint(g.transform.position);
        }

        /// <summary>The loaded scenes in load order, and the scene of the current chapter.</summary>
        public static string LoadedScenes()
        {
            var names = Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name);
            var current = ChapterManager.instance?.currentChapter;
            return "scenes: " + string.Join(", ", names) + " current: " + (current == null ? "-" : current.gameObject.scene.name);
        }

        public static string Show(string name)
        {
            // With the bool parameters its animator has on; when several active objects share the
            // name (the drawing's dots), one line each, in the order they were made.
            string On(GameObject o) { var a = o.GetComponent<Animator>(); return a == null || !a.BoolsOn.Any() ? "" : " on=" + string.Join(",", a.BoolsOn); }
            var active = Engine.Objects().Where(o => o.activeInHierarchy && Matches(o, name)).ToList();
            if (active.Count > 1) return string.Join(Environment.NewLine, active.Select((o, i) => Show(name + "#" + i, o) + On(o)));
            var g = Find(name);
            if (g == null) return name + ": not found";
            return Show(name, g) + On(g);
        }

        static string Show(string name, GameObject g)
        {
            var p = g.transform.position;
            var s = ScreenOf(g);
            string text = g.GetComponent<Text>()?.text;
            var anim = g.GetComponent<Animator>();
            string states = anim == null ? null : string.Join(",", Enumerable.Range(0, anim.layerCount).Select(l => anim.CurrentState(l) ?? "-"));
            return string.Format(CultureInfo.InvariantCulture, "{0}: active={1} world=({2:F2}, {3:F2}) screen=({4:F0}, {5:F0}){6}{7}",
                name, g.activeInHierarchy, p.x, p.y, s.x, s.y, text == null ? "" : " text=\"" + text + "\"", states == null ? "" : " anim=" + states) + Playing(g);
        }

        /// <summary>The clips its audio sources are playing, if any.</summary>
        static string Playing(GameObject g)
        {
            var clips = g.GetComponents<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name).ToList();
            return clips.Count == 0 ? "" : " playing=" + string.Join(",", clips);
        }
    }
}
