using UnityEngine;

namespace Host
{
    /// <summary>
    /// The show and hide clips of one of Artie's speech bubbles, which the engine would play from
    /// the bubble animator's "active" bool: shown, the bubble is at full size; hidden, it shrinks
    /// to nothing, so it can neither be seen nor tapped.
    /// </summary>
    public class BubbleClip : MonoBehaviour
    {
        Animator animator;

        void Awake() => animator = GetComponent<Animator>();

        void LateUpdate() => transform.localScale = animator.GetBool("active") ? Vector3.one : Vector3.zero;
    }
}
