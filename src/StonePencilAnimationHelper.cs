/*
 * Plays the animationNameBroken or animationNameNoPencil state on the assigned animator by name.
 * The last instance to wake is reachable through instance.
 */
using UnityEngine;

public class StonePencilAnimationHelper : MonoBehaviour {
    public Animator animator;
    public string animationNameBroken;
    public string animationNameNoPencil;
    public static StonePencilAnimationHelper instance;

    void Awake()
    {
        instance = this;
    }

    public void PlayStoneBreak()
    {
        animator.Play(animationNameBroken);
    }

    public void PlayStoneNoPencil()
    {
        animator.Play(animationNameNoPencil);
    }
}
