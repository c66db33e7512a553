// Stand-in for the Unity engine's runtime: the life cycle (Awake, OnEnable, Start, OnDisable,
// OnDestroy), the 60-frames-a-second loop, coroutines and Invoke, Instantiate with reference
// remapping, Destroy, scenes built by registered builders, Time, and messages called by name.
// The host drives it (Engine.Frame); it is not Unity and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public int buildIndex;
        public bool isLoaded;
    }

    /// <summary>The engine's part, run by the host: scene builders, batches and frames.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> batch;
        internal static readonly SceneData keptScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
        internal static SceneData buildingScene;
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        static readonly Dictionary<string, (int index, Action build)> builders = new Dictionary<string, (int, Action)>();
        static readonly List<(SceneData scene, AsyncOperation op, bool single)> pendingLoads = new List<(SceneData, AsyncOperation, bool)>();

        static readonly List<Action> later = new List<Action>();
        /// <summary>Runs an action at the start of the next frame (a service's answer).</summary>
        public static void Later(Action a) => later.Add(a);

        /// <summary>Runs each frame before the game's scripts: the host's input.</summary>
        public static event Action BeforeFrame;
        /// <summary>Every exception a message or coroutine threw, as printed.</summary>
        public static readonly List<string> Exceptions = new List<string>();
        public static int frameCount { get; private set; }

        // ----- registry -----
        internal static void Register(GameObject g)
        {
            objects.Add(g);
            g.sceneData = buildingScene ?? activeScene;
        }
        /// <summary>Every live object of the loaded scenes, active or not (the host's look-ups).</summary>
        public static List<GameObject> Objects() => AllObjects().ToList();
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
        internal static IEnumerable<GameObject> Roots() => AllObjects().Where(g => g.transform.parent == null);
        internal static SceneData activeScene;

        /// <summary>Resets the whole runtime: no objects, no scenes, time zero (for a new start).</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); later.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            loadedScenes.Clear(); pendingLoads.Clear(); builders.Clear(); Exceptions.Clear();
            batch = null; buildingScene = null; activeScene = null; frameCount = 0; BeforeFrame = null;
            Time.Reset();
            HedgehogTeam.EasyTouch.EasyTouch.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Physics2D.Reset();
            EventSystems.EventSystem.current = null;
            Analytics.Analytics.Sent.Clear();
            Application.openedUrls.Clear();
            Purchasing.StandInStore.PayForTests(false);
        }

        /// <summary>Marks a built object as a prefab: an inactive template that Instantiate activates.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.isPrefab = true;
            g.active = false;
            return g;
        }

        // ----- scenes -----
        public static void RegisterScene(string name, int buildIndex, Action build) => builders[name] = (buildIndex, build);
        internal static string SceneName(int buildIndex) => builders.First(b => b.Value.index == buildIndex).Key;

        /// <summary>
        /// An unregistered name makes builders[name] throw KeyNotFoundException here; Unity logs an
        /// error for a scene that is not in the build instead of throwing.
        /// </summary>
        internal static AsyncOperation QueueLoad(string name, bool single, bool async)
        {
            var sd = new SceneData { name = name, buildIndex = builders[name].index };
            var op = new AsyncOperation();
            pendingLoads.Add((sd, op, single));
            return op;
        }

        /// <summary>Loads a scene at once, destroying all but the kept objects (the host's first load).</summary>
        public static void LoadNow(string name)
        {
            var sd = new SceneData { name = name, buildIndex = builders[name].index };
            Build(sd, true);
        }

        static void Build(SceneData sd, bool single)
        {
            if (single)
            {
                // The scenes loaded last are unloaded first.
                foreach (var g in objects.Where(g => g.transform.parent == null && !g.destroyed && g.sceneData != keptScene).Reverse().ToList())
                    DestroyNow(g);
                loadedScenes.Clear();
            }
            loadedScenes.Add(sd);
            if (single || activeScene == null) activeScene = sd;
            BeginBatch();
            var prev = buildingScene;
            buildingScene = sd;
            try { builders[sd.name].build(); }
            finally { buildingScene = prev; }
            sd.isLoaded = true;
            EndBatch();
        }

        internal static void Unload(string name)
        {
            var sd = loadedScenes.FirstOrDefault(s => s.name == name);
            if (sd == null) return;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.destroyed && g.sceneData == sd).ToList())
                DestroyNow(g);
            sd.isLoaded = false;
            loadedScenes.Remove(sd);
            if (activeScene == sd) activeScene = loadedScenes.FirstOrDefault();
        }

        internal static void KeepOnLoad(Object obj)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            // The root of a child is kept here too; Unity's DontDestroyOnLoad works only on root
            // objects and warns for a child.
            if (g != null) g.transform.root.gameObject.sceneData = keptScene;
        }

        internal static void MoveToScene(GameObject g, SceneData sd) => g.transform.root.gameObject.sceneData = sd;

        // ----- life cycle -----
        /// <summary>Objects created until EndBatch get Awake, then OnEnable, together.</summary>
        public static void BeginBatch() { if (batch == null) batch = new List<Component>(); }
        public static void EndBatch()
        {
            var list = batch;
            batch = null;
            if (list == null) return;
            var mbs = list.OfType<MonoBehaviour>().ToList();
            foreach (var mb in mbs)
                if (!mb.destroyed && !mb.awoken && mb.go.activeInHierarchy) CallAwake(mb);
            foreach (var mb in mbs)
                if (!mb.destroyed && mb.awoken && !mb.live && mb.isEnabled && mb.go.activeInHierarchy) CallEnable(mb);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (batch != null) { batch.Add(c); return; }
            if (c is MonoBehaviour m && c.go.activeInHierarchy)
            {
                CallAwake(m);
                if (m.isEnabled && !m.destroyed && m.go.activeInHierarchy) CallEnable(m);
            }
        }

        internal static void SwapToRect(GameObject g)
        {
            var old = g.transform;
            var rt = new RectTransform { go = g, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (var c in old.children) { c.parentT = rt; rt.children.Add(c); }
            g.components[0] = rt;
        }

        static List<MonoBehaviour> SubtreeBehaviours(GameObject g) =>
            g.transform.Subtree().SelectMany(t => t.go.components).OfType<MonoBehaviour>().ToList();

        internal static void Activate(GameObject g)
        {
            var mbs = SubtreeBehaviours(g);
            foreach (var mb in mbs)
                if (!mb.destroyed && !mb.awoken && mb.go.activeInHierarchy) CallAwake(mb);
            foreach (var mb in mbs)
                if (!mb.destroyed && mb.awoken && !mb.live && mb.isEnabled && mb.go.activeInHierarchy) CallEnable(mb);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var mb in SubtreeBehaviours(g))
            {
                if (mb.go.activeInHierarchy) continue;
                if (mb.live) CallDisable(mb);
                foreach (var c in mb.coroutines.ToArray()) c.Stop();
            }
        }

        static void CallAwake(MonoBehaviour mb)
        {
            if (batch != null && !batch.Contains(mb)) { batch.Add(mb); return; }
            mb.awoken = true;
            Message(mb, "Awake", null);
        }
        internal static void CallEnable(MonoBehaviour mb) { mb.live = true; Message(mb, "OnEnable", null); }
        internal static void CallDisable(MonoBehaviour mb) { mb.live = false; Message(mb, "OnDisable", null); }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.isEnabled && mb.live && mb.go.activeInHierarchy;

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToList())
            {
                if (mb.started || !Runs(mb)) continue;
                mb.started = true;
                var m = FindMethod(mb.GetType(), "Start");
                if (m == null) continue;
                if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                {
                    IEnumerator routine = null;
                    if (Try(() => routine = (IEnumerator)m.Invoke(mb, null)) && routine != null) StartCoroutine(mb, routine, "Start");
                }
                else Try(() => m.Invoke(mb, null));
            }
        }

        static void Broadcast(string method)
        {
            // Only those running when the pass begins: one enabled during it waits for the next frame.
            foreach (var mb in behaviours.Where(b => b.started && Runs(b)).ToList())
                if (Runs(mb)) Message(mb, method, null, false);
        }

        /// <summary>Sends a message to every running behaviour (OnApplicationPause and the like).</summary>
        public static void BroadcastAll(string method, object arg)
        {
            foreach (var mb in behaviours.ToList())
                if (Runs(mb)) Message(mb, method, arg, false);
        }

        // ----- messages -----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var m)) return m;
            for (var b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                     .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(t, name)] = m;
            return m;
        }

        /// <summary>Calls a method by name (private too), as SendMessage; coroutines are started.</summary>
        internal static bool Message(MonoBehaviour mb, string name, object arg, bool startRoutines = true)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            object result = null;
            if (Try(() => result = m.Invoke(mb, args)) && result is IEnumerator routine && startRoutines)
                StartCoroutine(mb, routine, name);
            return true;
        }

        /// <summary>Runs an action; an exception is printed as the engine's console would, and swallowed.</summary>
        public static bool Try(Action a)
        {
            try { a(); return true; }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ") && !l.Contains("UnityEngine.")) ?? "";
                string text = e.GetType().Name + ": " + e.Message;
                Exceptions.Add(text + " " + where);
                Console.WriteLine(text + "\n  " + where);
                return false;
            }
        }

        // ----- coroutines and Invoke -----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            if (owner != null) owner.coroutines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.wait = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved = false;
                if (!Try(() => moved = top.MoveNext())) { c.Stop(); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime wr) c.resumeAt = Time.realtimeSinceStartup + wr.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, string phase)
        {
            switch (c.wait)
            {
                case null: return phase == "update" && frameCount > c.waitFrame;
                case WaitForFixedUpdate _: return phase == "fixed";
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForSeconds _: return phase == "update" && frameCount > c.waitFrame && Time.time >= c.resumeAt - 1e-5f;
                case WaitForSecondsRealtime _: return phase == "update" && Time.realtimeSinceStartup >= c.resumeAt - 1e-5f;
                case Coroutine other: return phase == "update" && other.done;
                case AsyncOperation op: return phase == "update" && op.isDone;
                case CustomYieldInstruction cy: return phase == "update" && !cy.keepWaiting;
                default: return phase == "update" && frameCount > c.waitFrame;
            }
        }

        static void StepCoroutines(string phase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner != null && (c.owner.destroyed || !c.owner.go.activeInHierarchy)) { c.Stop(); continue; }
                if (Ready(c, phase)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        class InvokeCall { public MonoBehaviour owner; public string method; public float at, repeat; }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeCall { owner = mb, method = method, at = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.owner == (object)mb && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at - 1e-5f || !i.owner.go.activeInHierarchy) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                Message(i.owner, i.method, null);
            }
        }

        // ----- destroy -----
        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj) || obj.destroyQueued) return;
            if (t <= 0) obj.destroyQueued = true;
            pendingDestroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                var all = g.transform.Subtree().Select(t => t.go).ToList();
                foreach (var mb in all.SelectMany(x => x.components).OfType<MonoBehaviour>().ToList())
                    if (mb.live) CallDisable(mb);
                foreach (var mb in all.SelectMany(x => x.components).OfType<MonoBehaviour>().ToList())
                {
                    foreach (var c in mb.coroutines.ToArray()) c.Stop();
                    if (mb.awoken) Message(mb, "OnDestroy", null, false);
                }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) c.destroyed = true;
                    objects.Remove(x);
                }
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole object here; Unity refuses to destroy
                // a Transform component and logs an error instead.
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) CallDisable(mb);
                    foreach (var co in mb.coroutines.ToArray()) co.Stop();
                    if (mb.awoken) Message(mb, "OnDestroy", null, false);
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void RunDestroys()
        {
            foreach (var d in pendingDestroys.ToList())
                if (Time.time >= d.at - 1e-5f || d.obj.destroyQueued)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.obj);
                }
        }

        // ----- the frame -----
        /// <summary>One frame: input, Start, FixedUpdate and physics, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            foreach (var (sd, op, single) in pendingLoads.ToList())
            {
                pendingLoads.Remove((sd, op, single));
                Build(sd, single);
                op.isDone = true;
                op.progress = 1;
            }
            foreach (var a in later.ToList()) { later.Remove(a); Try(a); }
            Try(() => BeforeFrame?.Invoke());
            HedgehogTeam.EasyTouch.EasyTouch.Process();
            RunStarts();
            // FixedUpdate and the physics step run once a frame with the frame's deltaTime, and
            // not at all while timeScale is 0. Unity runs them zero or more times a frame at
            // fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
                StepCoroutines("fixed");
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            StepCoroutines("update");
            Animator.TickAll();
            Broadcast("LateUpdate");
            StepCoroutines("end");
            Input.EndFrame();
            RunDestroys();
        }

        /// <summary>Runs frames for the given seconds of play.</summary>
        public static void Run(float seconds)
        {
            int n = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < n; i++) Frame();
        }

        // ----- Instantiate -----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool own = batch == null;
            BeginBatch();
            var copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            // A clone of a prefab is always made active here, because MakePrefab deactivates the
            // template. Unity keeps the prefab root's own active state, so an inactive prefab root
            // gives an inactive clone there.
            if (src.isPrefab) copy.active = true;
            foreach (var pair in map.ToList())
                if (pair.Key is Component oc) CopyFields(oc, (Component)pair.Value, map);
            var t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (own) EndBatch();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            if (src.transform is RectTransform) SwapToRect(g);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = g.AddComponentInternal(c.GetType());
                map[c] = nc;
                Added(nc);
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.go, map);
                cc.transform.parentT = g.transform;
                g.transform.children.Add(cc.transform);
                cc.sceneData = null;
            }
            return g;
        }

        /// <summary>
        /// A private field without SerializeField still counts here when its class is declared in
        /// the same assembly as Engine. Unity never serializes a private field that lacks
        /// SerializeField.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.DeclaringType.Assembly == typeof(Engine).Assembly);

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (var b = t; b != null && b != typeof(Object); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        /// <summary>As the engine's serializer does for a new component: serialized strings, lists,
        /// arrays and serializable classes left null get an empty value.</summary>
        internal static void InitSerialized(object o, int depth)
        {
            // Nesting stops below depth 7 here, while Unity's serializer allows 10 levels of
            // serializable classes.
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (!t.IsValueType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                         && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var v = Activator.CreateInstance(t);
                    InitSerialized(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                var v = CopyValue(f.GetValue(from), map, f.FieldType);
                if (v != Skip) f.SetValue(to, v);
            }
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        /// <summary>A copy of a serialized value: references into the cloned tree point at the clone.</summary>
        internal static object CopyValue(object v, Dictionary<object, object> map, Type declared)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, t.GetElementType()); if (e != Skip) na.SetValue(e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var ce = CopyValue(e, map, t.GetGenericArguments()[0]); nl.Add(ce == Skip ? null : ce); }
                return nl;
            }
            if (v is Events.UnityEventBase ev) return ev.CopyFor(map);
            if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
            {
                if (t.IsValueType && t.Namespace == "UnityEngine") return v;
                var n = t.IsValueType ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in Fields(t))
                {
                    var fv = CopyValue(f.GetValue(v), map, f.FieldType);
                    if (fv != Skip) f.SetValue(n, fv);
                }
                return n;
            }
            return Skip;
        }

        /// <summary>Marks a value the engine does not serialize: the copy keeps its own.</summary>
        internal static readonly object Skip = new object();

    }

    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Real time is play time without scaling here, advanced only by Frame, unlike Unity, where
        /// realtimeSinceStartup follows the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount => Engine.frameCount;
        /// <summary>
        /// Every frame lasts exactly FrameTime of play, unlike Unity, where deltaTime follows the
        /// real length of each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * scale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        internal static void Advance() { time += deltaTime; unscaledTime += Engine.FrameTime; }
        internal static void Reset() { time = 0; unscaledTime = 0; scale = 1; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float resumeAt;
        internal bool done;
        internal void Stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// Not an IEnumerator here, unlike Unity's CustomYieldInstruction, whose MoveNext returns
    /// keepWaiting. The coroutine loop polls keepWaiting instead.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>
    /// Only isDone and progress are kept here. Progress goes from 0 to 1 in one frame. Unity's
    /// AsyncOperation also has allowSceneActivation, priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.isLoaded;
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.loadedScenes.Count;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static Scene GetSceneAt(int i) => new Scene(Engine.loadedScenes[i]);
        public static Scene GetSceneByName(string name) => new Scene(Engine.loadedScenes.FirstOrDefault(s => s.name == name));

        // A load completes on the next frame, as in the engine.
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.QueueLoad(name, mode == LoadSceneMode.Single, false);
        public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(Engine.SceneName(buildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.QueueLoad(name, mode == LoadSceneMode.Single, true);
        public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Engine.SceneName(buildIndex), mode);
        /// <summary>
        /// This returns true even for a name that is not loaded; Unity's UnloadScene returns false
        /// when nothing was unloaded.
        /// </summary>
        public static bool UnloadScene(string name) { Engine.Unload(name); return true; }
        /// <summary>
        /// The object's root is moved here even when a child is given, unlike Unity, which moves
        /// root objects only.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject g, Scene s) => Engine.MoveToScene(g, s.data);
    }
}
