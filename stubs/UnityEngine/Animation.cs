// Stand-in for the Unity engine's Animator and audio. The Animator keeps parameters, the current
// state of each layer (from Play/CrossFade), layer weights and a normalized time that grows by one
// each second of play; animation events, which the engine takes from clips, are registered by
// the host on a state and sent like SendMessage, each second while a looping state plays, once
// for a state the controller declares as played once. Audio keeps its values; nothing is heard. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length => 1;
        public float speed => 1;
        public bool loop => false;
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name)) || (name != null && name.EndsWith("." + state));
    }

    /// <summary>The controller asset: which layer each state is on (the host declares them).</summary>
    public class RuntimeAnimatorController : Object
    {
        [NonSerialized] public readonly Dictionary<string, int> stateLayers = new Dictionary<string, int>();
        /// <summary>The state of layer 0 an animator enters when nothing plays there (none when null).</summary>
        public string defaultState;
        /// <summary>The states whose clips play once: their events fire once, at times counted in seconds.</summary>
        [NonSerialized] public readonly HashSet<string> onceStates = new HashSet<string>();
        public RuntimeAnimatorController Once(params string[] names)
        {
            onceStates.UnionWith(names);
            return this;
        }
        public RuntimeAnimatorController State(int layer, params string[] names)
        {
            foreach (var n in names) stateLayers[n] = layer;
            return this;
        }
    }

    public class Animator : Behaviour
    {
        class Event { public string state, method; public float time; public object arg; }
        static readonly Dictionary<string, List<Event>> events = new Dictionary<string, List<Event>>();

        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly Dictionary<int, string> states = new Dictionary<int, string>();
        [NonSerialized] readonly Dictionary<int, float> times = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        [NonSerialized] bool stopped;
        /// <summary>Every state played, oldest first, "layer:state" (for the host's show command).</summary>
        [NonSerialized] public readonly List<string> played = new List<string>();

        /// <summary>The host's registration of a clip event: at time (0..1) of a state played on
        /// an object of this name (or any object when objectName is null), method(arg) is sent.</summary>
        public static void RegisterEvent(string objectName, string state, float time, string method, object arg = null)
        {
            string key = (objectName ?? "*") + "|" + state;
            if (!events.TryGetValue(key, out var list)) events[key] = list = new List<Event>();
            if (list.Any(e => e.time == time && e.method == method && Equals(e.arg, arg))) return;
            list.Add(new Event { state = state, time = time, method = method, arg = arg });
        }
        public static void ClearEvents() => events.Clear();

        // As in the engine, a normalized time of -Infinity (the default) leaves a state that is
        // already playing where it is; any other time starts it there.
        public void Play(string state) => Play(state, -1, float.NegativeInfinity);
        public void Play(string state, int layer) => Play(state, layer, float.NegativeInfinity);
        public void Play(string state, int layer, float normalizedTime)
        {
            if (state == null) return;
            int l = layer >= 0 ? layer : runtimeAnimatorController != null && runtimeAnimatorController.stateLayers.TryGetValue(state, out var sl) ? sl : 0;
            if (float.IsNegativeInfinity(normalizedTime) && states.TryGetValue(l, out var playing) && playing == state) return;
            stopped = false;
            states[l] = state;
            times[l] = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
            played.Add(l + ":" + state);
            if (played.Count > 200) played.RemoveAt(0);
            if (times[l] == 0) Fire(state, -1e-6f, 0);
        }
        public void CrossFade(string state, float duration) => Play(state, -1, float.NegativeInfinity);
        public void CrossFade(string state, float duration, int layer) => Play(state, layer, float.NegativeInfinity);
        public void CrossFade(string state, float duration, int layer, float normalizedTime) => Play(state, layer, normalizedTime);

        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetLayerWeight(int layer, float w) => weights[layer] = w;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out var w) ? w : layer == 0 ? 1 : 0;
        public int layerCount => Math.Max(1, states.Keys.DefaultIfEmpty(0).Max() + 1);
        /// <summary>Stops every layer where it is; nothing plays, not even the default state, until the next Play.</summary>
        public void StopPlayback()
        {
            states.Clear();
            stopped = true;
        }
        public void Update(float dt) => Tick(dt);

        /// <summary>The bool parameters that are now true (the host's show command reads them).</summary>
        public IEnumerable<string> BoolsOn => parameters.Where(p => p.Value is bool b && b).Select(p => p.Key).OrderBy(k => k);

        /// <summary>The state playing on a layer (the host's show command reads it).</summary>
        public string CurrentState(int layer = 0) => states.TryGetValue(layer, out var s) ? s : null;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = CurrentState(layer), normalizedTime = times.TryGetValue(layer, out var t) ? t : 0 };

        internal void Tick(float dt)
        {
            if (!states.ContainsKey(0) && !stopped && runtimeAnimatorController?.defaultState != null) Play(runtimeAnimatorController.defaultState, 0, 0);
            foreach (var l in states.Keys.ToList())
            {
                float before = times[l], after = before + dt * speed;
                times[l] = after;
                Fire(states[l], before, after);
            }
        }

        void Fire(string state, float before, float after)
        {
            var list = new List<Event>();
            if (events.TryGetValue(gameObject.name + "|" + state, out var own)) list.AddRange(own);
            if (events.TryGetValue("*|" + state, out var any)) list.AddRange(any);
            bool once = runtimeAnimatorController != null && runtimeAnimatorController.onceStates.Contains(state);
            foreach (var e in list)
                for (float k = once ? 0 : Mathf.Floor(Math.Max(before, 0)); k <= (once ? 0 : after); k++)
                {
                    float at = k + e.time;
                    if (at > before && at <= after && states.ContainsValue(state))
                        gameObject.SendMessage(e.method, e.arg, SendMessageOptions.DontRequireReceiver);
                }
        }

        internal static void TickAll()
        {
            foreach (var a in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList())
                if (!a.destroyed && a.isEnabled && a.gameObject.activeInHierarchy)
                    a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public int samples => (int)(length * frequency);
        public int frequency = 44100;
        /// <summary>A blank placeholder clip with a name.</summary>
        public static AudioClip Placeholder(string name, float length = 1) => new AudioClip { name = name, length = length };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioRolloffMode rolloffMode;
        public float maxDistance = 500;
        public AudioClip clip;
        public float volume = 1, pitch = 1, time, spatialBlend;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] public readonly List<string> oneShots = new List<string>();
        public bool isPlaying => playing;
        public void Play() { playing = clip != null; time = 0; }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShots.Add(c.name); if (oneShots.Count > 100) oneShots.RemoveAt(0); }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void UnPause() => playing = clip != null;
    }
}
