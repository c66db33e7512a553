/*
 * Plays a weighted random tap animation on the object's Animator when tapped. For animations with
 * press colours, it also moves the light and dark sprite renderers to the next colour in the list
 * and plays a rustle clip. A playing flag blocks new taps until TapAnimationComplete runs, which
 * Update calls once the public tapAnimationEnded flag is set, returning the Animator to idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeController : MonoBehaviour
{
    public List<TapAnimationTree> tapAnimations;
    Animator animator;
    /// <summary>
    /// Set when a tap animation starts; while true, OnTap does nothing.
    /// </summary>
    bool tapAnimationPlaying;

    public List<SpriteRenderer> spriteRenderersLight;
    public List<SpriteRenderer> spriteRenderersDark;

    /// <summary>
    /// Polled each frame; setting it true makes Update end the tap animation once, then it is
    /// cleared.
    /// </summary>
    public bool tapAnimationEnded = false;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OnTap()
    {
        if(tapAnimations != null && !tapAnimationPlaying)
        {
            int animationToPlay = 0;
            // Starting at -1 makes the sum the highest valid roll, so weights 3 and 1 give 3 and
            // rolls 0 to 3.
            int totalWeighting = -1;
            for (int i = 0; i < tapAnimations.Count; i++)
            {
                totalWeighting += tapAnimations[i].animationWeighting;
            }

            // Reached with an empty list or when all weights are zero.
            if (totalWeighting < 0) // first ant is 0
            {
                Debug.LogError("weighting not set correctly");
                return;
            }

            int random = UnityEngine.Random.Range(0, totalWeighting * 100);
            // Taking modulo totalWeighting + 1 maps the roll onto 0..totalWeighting, so the last
            // entry can be picked too.
            random %= totalWeighting + 1;

            totalWeighting = -1;
            // With weights 3 and 1 the running totals are 2 then 3, so rolls 0 to 2 pick entry 0
            // and roll 3 picks entry 1.
            for (int i = 0; i < tapAnimations.Count; i++)
            {
                totalWeighting += tapAnimations[i].animationWeighting;

                if (random <= totalWeighting)
                {
                    animationToPlay = i;
                    break;
                }
            }

            Debug.Log(tapAnimations[animationToPlay].animationName);

            animator.Play(tapAnimations[animationToPlay].animationName);

            if (tapAnimations[animationToPlay].pressColoursLight != null  && tapAnimations[animationToPlay].pressColoursLight.Count > 0)
            {
                // Finds the first light renderer's current colour and moves to the next entry; if
                // that colour is the last entry or is not found, the index stays 0 and the cycle
                // wraps to the start.
                int pressColour = 0;
                for (int i = 0; i < tapAnimations[animationToPlay].pressColoursLight.Count; i++)
                {
                    if(spriteRenderersLight[0].color == tapAnimations[animationToPlay].pressColoursLight[i])
                    {
                        if(i+1 < tapAnimations[animationToPlay].pressColoursLight.Count)
                        {
                            pressColour = i + 1;
                        }
                        break;
                    }
                }

                foreach (var spriteRenderer in spriteRenderersLight)
                {
                    spriteRenderer.color = tapAnimations[animationToPlay].pressColoursLight[pressColour];
                }

                foreach (var spriteRenderer in spriteRenderersDark)
                {
                    // Uses the same index as the light list, so pressColoursDark must have an
                    // entry at each index the light list has.
                    spriteRenderer.color = tapAnimations[animationToPlay].pressColoursDark[pressColour];
                }

                BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.treeRustle,0.5f);
            }
            tapAnimationPlaying = true;
        }

    }

    public void TapAnimationComplete()
    {
        tapAnimationPlaying = false;
        animator.Play("idle");
    }
    // Update is called once per frame
    void Update()
    {
        if(tapAnimationEnded)
        {
            tapAnimationEnded = false;
            TapAnimationComplete();
        }
    }
}
