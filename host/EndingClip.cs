using UnityEngine;

namespace Host
{
    /// <summary>
    /// What a clip of the final scene switches on, which the engine would do from the clip's own
    /// curves: once this object's animator enters the state, the objects are set active (the crowd
    /// and the end butterflies, which then celebrate and fly from their Start).
    /// </summary>
    public class SwitchOnClip : MonoBehaviour
    {
        public string state;
        public GameObject[] objects;
        Animator animator;

        void Awake() => animator = GetComponent<Animator>();

        void Update()
        {
            if (animator.CurrentState() != state) return;
            foreach (var g in objects) g.SetActive(true);
            enabled = false;
        }
    }
}
