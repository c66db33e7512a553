// Stand-in for the EasyTouch plug-in (HedgehogTeam.EasyTouch): turns the host's fingers into
// touch, tap and swipe events, and QuickTap, the component that sends a tap on a world object to
// its onTap listeners. Written from the game's calls; not the plug-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public int touchCount = 1;
        public Vector2 position;
        public Vector2 startPosition;
        public Vector2 deltaPosition;
        public float actionTime;
        public float deltaTime;
        public EasyTouch.SwipeDirection swipe = EasyTouch.SwipeDirection.None;
        public float swipeLength;
        public Vector2 swipeVector;
        public EasyTouch.EvtType type = EasyTouch.EvtType.None;
        public GameObject pickedObject;
    }

    public static class EasyTouch
    {
        public enum EvtType { None, On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap, On_DoubleTap, On_LongTapStart, On_LongTap, On_LongTapEnd, On_DragStart, On_Drag, On_DragEnd, On_SwipeStart, On_Swipe, On_SwipeEnd }
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void TouchStartHandler(Gesture gesture);

        /// <summary>
        /// Only these seven events are raised here. The plug-in also raises double-tap, long-tap
        /// and drag events, which the EvtType values name but nothing here sends.
        /// </summary>
        public static event TouchStartHandler On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap, On_SwipeStart, On_Swipe, On_SwipeEnd;

        /// <summary>The gesture of the last event sent; type None between touches.</summary>
        public static Gesture current { get; private set; } = new Gesture();

        /// <summary>Movement past this many pixels makes a touch a swipe.</summary>
        public static float swipeThreshold = 10;
        class Finger { public Vector2 start, last; public float startTime; public bool swiping; }
        static readonly Finger[] fingers = Enumerable.Range(0, Input.fingers).Select(_ => new Finger()).ToArray();

        internal static void Reset() { On_TouchStart = On_TouchDown = On_TouchUp = On_SimpleTap = On_SwipeStart = On_Swipe = On_SwipeEnd = null; current = new Gesture(); foreach (var f in fingers) f.swiping = false; }

        /// <summary>One frame of each finger: start, down while held, swipe, up and tap.</summary>
        internal static void Process()
        {
            for (int i = 0; i < fingers.Length; i++) Process(i, fingers[i]);
            if (!Enumerable.Range(0, fingers.Length).Any(Input.Touching)) current = new Gesture();
        }

        static void Process(int index, Finger f)
        {
            bool down = Input.Pressed(index), was = Input.PressedLastFrame(index);
            Vector2 p = Input.Position(index);
            if (down && !was)
            {
                f.start = f.last = p;
                f.startTime = Time.realtimeSinceStartup;
                f.swiping = false;
                Send(On_TouchStart, EvtType.On_TouchStart, p, index, f);
            }
            else if (down)
            {
                if (!f.swiping && (p - f.start).magnitude > swipeThreshold)
                {
                    f.swiping = true;
                    Send(On_SwipeStart, EvtType.On_SwipeStart, p, index, f);
                }
                if (f.swiping && p != f.last) Send(On_Swipe, EvtType.On_Swipe, p, index, f);
                Send(On_TouchDown, EvtType.On_TouchDown, p, index, f);
            }
            else if (was)
            {
                if (f.swiping) Send(On_SwipeEnd, EvtType.On_SwipeEnd, p, index, f);
                Send(On_TouchUp, EvtType.On_TouchUp, p, index, f);
                if (!f.swiping && Time.realtimeSinceStartup - f.startTime < 1f)
                {
                    Send(On_SimpleTap, EvtType.On_SimpleTap, p, index, f);
                    QuickTap.Tapped(p);
                }
                f.swiping = false;
            }
            f.last = p;
        }

        static void Send(TouchStartHandler handler, EvtType type, Vector2 p, int index, Finger f)
        {
            Vector2 d = p - f.start;
            var g = new Gesture
            {
                fingerIndex = index, position = p, startPosition = f.start, deltaPosition = p - f.last, type = type,
                actionTime = Time.realtimeSinceStartup - f.startTime, deltaTime = Time.unscaledDeltaTime,
                swipeVector = d, swipeLength = d.magnitude, swipe = Direction(d), pickedObject = Picked(p)
            };
            current = g;
            if (handler == null) return;
            foreach (TouchStartHandler h in handler.GetInvocationList())
                Engine.Try(() => h(g));
        }

        static SwipeDirection Direction(Vector2 d)
        {
            if (d.magnitude < 1e-3f) return SwipeDirection.None;
            // Only the four main directions come back, so (5, 4) gives Right and (-3, 8) gives Up.
            // The plug-in also reports the diagonal directions the enum lists.
            return Math.Abs(d.x) >= Math.Abs(d.y) ? (d.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
                : (d.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
        }

        static GameObject Picked(Vector2 p)
        {
            var cam = Camera.main;
            return cam == null ? null : Physics2D.OverlapPoint(cam.ScreenToWorldPoint(p))?.gameObject;
        }
    }

    /// <summary>Sends a tap on its object's collider to onTap (the designer's wiring).</summary>
    public class QuickTap : MonoBehaviour
    {
        public UnityEvent onTap = new UnityEvent();

        internal static void Tapped(Vector2 screen)
        {
            if (UnityEngine.EventSystems.EventSystem.UIAt(screen) != null) return;
            var cam = Camera.main;
            if (cam == null) return;
            Vector2 w = cam.ScreenToWorldPoint(screen);
            foreach (var q in FindObjectsOfType<QuickTap>().ToList())
                if (q.enabled && q.GetComponents<Collider2D>().Any(c => c.OverlapPoint(w))) q.onTap.Invoke();
        }
    }
}
