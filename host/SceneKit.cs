/*
 * Builds scene objects in code, each from a new GameObject. Add runs an optional setup callback on
 * each component as soon as it is attached. UI elements get a RectTransform sized and placed in
 * pixels before they are parented, and buttons and event triggers get persistent listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Plain helpers for building scenes in code: objects, prefabs, blank art, and UI in screen
    /// pixels with buttons wired as a designer would wire them.
    /// </summary>
    public static class Kit
    {
        /// <summary>
        /// The object is parented first with worldPositionStays false, so x and y are local to the
        /// parent. Z is always 0.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null) g.tag = tag;
            return g;
        }

        /// <summary>
        /// The callback runs before the component is returned, so its settings are already in place
        /// when the caller's next line runs. A null callback is skipped.
        /// </summary>
        public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
        {
            var c = g.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        /// <summary>An inactive template that Instantiate brings to life.</summary>
        public static GameObject Prefab(string name) => Engine.MakePrefab(new GameObject(name));

        public static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false) =>
            Add<BoxCollider2D>(g, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });

        public static Sprite Blank(string name) => new Sprite { name = name };
        public static AudioClip Clip(string name, float length = 1) => AudioClip.Placeholder(name, length);

        public static SpriteRenderer Sprite(GameObject g, string art) =>
            Add<SpriteRenderer>(g, r => r.sprite = Blank(art));

        public static Animator Anim(GameObject g, RuntimeAnimatorController controller = null) =>
            Add<Animator>(g, a => a.runtimeAnimatorController = controller);

        // ----- UI, laid out in screen pixels (1280×720, origin bottom-left) -----
        public static GameObject Canvas(string name, int order = 0)
        {
            // The RectTransform is added before the Canvas component.
            var g = new GameObject(name);
            g.AddComponent<RectTransform>();
            Add<Canvas>(g, c => c.sortingOrder = order);
            return g;
        }

        public static RectTransform Rect(GameObject g, float x, float y, float w, float h)
        {
            var rt = g.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(w, h);
            rt.localPosition = new Vector3(x, y, 0);
            return rt;
        }

        /// <summary>A UI element at screen (x, y) relative to its parent, w×h pixels.</summary>
        public static GameObject UI(string name, Transform parent, float x, float y, float w = 100, float h = 100)
        {
            var g = new GameObject(name);
            Rect(g, x, y, w, h);
            // Parenting with worldPositionStays false keeps the local position and size that Rect
            // set. For example, an arrow at -40 sits 40 pixels left of its parent's center.
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>
        /// The sprite takes the object's name. Passing false keeps the image from catching taps.
        /// </summary>
        public static Image Image(GameObject g, bool raycast = true) =>
            Add<Image>(g, i => { i.sprite = Blank(g.name); i.raycastTarget = raycast; });

        /// <summary>
        /// The label is 300×40 and never a raycast target.
        /// </summary>
        public static Text Text(string name, Transform parent, float x, float y, string text = "") =>
            Add<Text>(UI(name, parent, x, y, 300, 40), t => { t.text = text; t.raycastTarget = false; });

        public static Button Button(string name, Transform parent, float x, float y, UnityAction onClick, float w = 100, float h = 100)
        {
            var g = UI(name, parent, x, y, w, h);
            var image = Image(g);
            var b = Add<Button>(g, btn => btn.targetGraphic = image);
            // With a null action, the button is built with no listener.
            if (onClick != null) b.onClick.AddPersistentListener(onClick);
            return b;
        }

        /// <summary>An EventTrigger entry, wired as a designer would.</summary>
        public static void On(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
        {
            var e = new EventTrigger.Entry { eventID = type };
            e.callback.AddPersistentListener(call);
            trigger.triggers.Add(e);
        }

        public static InputField Input(string name, Transform parent, float x, float y)
        {
            var g = UI(name, parent, x, y, 300, 60);
            Image(g);
            // The 300×60 field shows its text through a child label named after the field with "
            // Text" added, placed at the field's center.
            return Add<InputField>(g, f => f.textComponent = Text(name + " Text", g.transform, 0, 0));
        }
    }
}
