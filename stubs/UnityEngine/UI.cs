// Stand-in for the Unity engine's UI, events and event system: UnityEvent with real lists of
// listeners, Button, Image, Text, InputField, Canvas, EventTrigger and EventSystem. UI is laid out
// in screen pixels (a RectTransform's world position is its screen position). Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Persistent listeners are the ones a designer wires: Instantiate copies them, pointed at
        // the clone; runtime listeners (AddListener) stay with their event.
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        protected void InvokeAll(params object[] args)
        {
            foreach (var d in persistent.Concat(runtime).ToList())
                Engine.Try(() => d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : args));
        }

        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in persistent)
                copy.persistent.Add(d.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) { runtime.RemoveAll(d => d.Equals(call)); }
        /// <summary>The host's wiring, as a designer's in the inspector.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) { runtime.RemoveAll(d => d.Equals(call)); }
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
        public void Invoke(T0 arg) => InvokeAll(arg);
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public float fillAmount = 1;
        public Type type;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
    }

    public class Font : Object { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        /// <summary>A click as the event system delivers it: only on an active, interactable button.</summary>
        public void Press()
        {
            if (IsInteractable() && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChange = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        public Text textComponent;
        [NonSerialized] string value = "";
        public string text
        {
            get => value;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == this.value) return;
                this.value = v;
                onValueChange.Invoke(v);
            }
        }
        public bool isFocused { get; private set; }
        public void Select() => isFocused = true;
        /// <summary>The player's typing: the text changes, then the edit ends.</summary>
        public void Type(string typed)
        {
            isFocused = true;
            text = typed;
            isFocused = false;
            onEndEdit.Invoke(this.value);
        }
    }

}

namespace UnityEngine
{

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class BaseEventData
    {
    }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public int pointerId;
        public GameObject pointerPress;
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        /// <summary>Sends an event of this type to the entries that listen for it.</summary>
        public void Send(EventTriggerType type, Vector2 position)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (var e in triggers.Where(t => t.eventID == type).ToList())
                e.callback.Invoke(new PointerEventData { position = position, pointerPress = gameObject });
        }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current
        {
            get
            {
                if (currentSystem == null) currentSystem = FindObjectOfType<EventSystem>();
                return currentSystem;
            }
            set => currentSystem = value;
        }

        /// <summary>Whether the pointer is over an active UI element (a RectTransform with a raycast
        /// target graphic or a selectable under a canvas); the mouse (-1) and touch 0 are the host's
        /// pointer, touch 1 its second finger while on the screen.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId) =>
            pointerId == 1 ? Input.Touching(1) && UIAt(Input.Position(1)) != null : UIAt(Input.Position(0)) != null;

        /// <summary>The topmost active UI element under a screen point, or null.</summary>
        public static GameObject UIAt(Vector2 p)
        {
            GameObject hit = null;
            foreach (var rt in Object.FindObjectsOfType<RectTransform>())
            {
                if (rt.GetComponentInParent<Canvas>() == null) continue;
                var g = rt.GetComponent<UI.Graphic>();
                bool target = (g != null && g.raycastTarget && g.enabled) || rt.GetComponent<UI.Selectable>() != null || rt.GetComponent<EventTrigger>() != null;
                if (target && rt.ContainsScreenPoint(p)) hit = rt.gameObject;
            }
            return hit;
        }
    }
}
