/*
 * Makes environment items react to taps and to drawing-mode bounces. OnTap picks one of the
 * weighted tap animations at random, plays it with an optional random sound, pauses any AI, blocks
 * further taps and sends analytics for drawn shapes. TapAnimationComplete, called directly or
 * through the tapAnimationEnded flag in Update, returns the item to idle, unblocks taps and may
 * resume the AI. Bounce(direction) starts a wobble about startPos that fades out, and Update
 * advances it only while isDrawing is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One weighted tap choice; the Range attribute limits the inspector value to 1–50.
/// </summary>
[System.Serializable]
public class TapAnimation
{
    public string animationName;
    [Range(1, 50)]
    public int animationWeighting;
    public List<AudioClip> pressAudioClips;
}

public class EnvironmentItemController : MonoBehaviour {

    public List<TapAnimation> tapAnimations;

    private Animator animator;

    [System.NonSerialized]
    public bool tapAnimationPlaying;

    public bool canTap;
    
    /// <summary>
    /// The largest horizontal offset of a bounce, at full strength.
    /// </summary>
    private Vector3 bounceMoveMaxH = new Vector3(0.15f, 0,0);
    /// <summary>
    /// The largest vertical offset of a bounce, at full strength.
    /// </summary>
    private Vector3 bounceMoveMaxV = new Vector3(0, 0.15f, 0);
    private BounceDirection currentDirection;
    private float bounceMultiplier;
    private float currentBounceSpeed;
    /// <summary>
    /// The bounce progresses at bounceSpeed divided by the multiplier per second, so weaker passes
    /// run faster.
    /// </summary>
    private float bounceSpeed = 6f;
    private bool bouncing;
    /// <summary>
    /// The rest position for bouncing, set in Start or by SetStartPos; it must be refreshed if the
    /// item moves, or bounces centre on the old spot.
    /// </summary>
    private Vector3 startPos;

    public bool AIDriven;
    public BaseAI AIController;

    public bool isWindmill;

    public bool isDrawing;

    /// <summary>
    /// When set, the next Update clears it and calls TapAnimationComplete.
    /// </summary>
    public bool tapAnimationEnded;

	// Use this for initialization
	void Start () {
        startPos = transform.position;
        animator = GetComponent<Animator>();
	}

    public void SetStartPos()
    {
        startPos = transform.position;
    }

    public void OnTap()
    {
        // Taps are ignored while a tap animation is playing or while drawing is active.
        if(tapAnimations != null && !tapAnimationPlaying && !DrawingManager.GetInstance().isDrawing)
        {
            if(AIDriven && AIController != null) 
            {
                AIController.SetAIActive(false);
            }
            int animIndex = 0;
            // Worked example with weights 3 and 1: the total becomes 3, and rand falls in 0..3. In
            // the second loop the running weight is 2 after the first entry, so rand values 0–2
            // choose index 0 and rand 3 chooses index 1, a 3:1 split.
            int weight = -1; //align to 0 index of list
            for(int i = 0; i < tapAnimations.Count; i++)
            {
                weight += tapAnimations[i].animationWeighting;
            }
            // An empty list leaves the total at -1, and the tap is rejected.
            if(weight < 0)
            {
                Debug.LogError("weighting not set correctly");
                return;
            }

            // The integer Random.Range excludes its maximum. The modulo then maps the result into
            // 0..weight inclusive; with a single weight of 1, both sides are 0.
            int rand = Random.Range (0, weight * 100);
            rand %= weight + 1;

            weight = -1;
            for(int i = 0; i < tapAnimations.Count; i++)
            {
                weight += tapAnimations[i].animationWeighting;
                if(rand <= weight)
                {
                    animIndex = i;
                    break;
                }
            }
            Debug.Log(tapAnimations[animIndex].animationName);
            animator.Play(tapAnimations[animIndex].animationName);

            if(tapAnimations[animIndex].pressAudioClips != null && tapAnimations[animIndex].pressAudioClips.Count > 0)
            {
                //playsound
                int audioIndex = Random.Range(0, tapAnimations[animIndex].pressAudioClips.Count);

                // The sound goes through the drawing-mode channel only when this very shape is the
                // one being customised.
                if (!DrawingManager.GetInstance().isDrawing && DrawingManager.GetInstance().isCustomizingMode && 
                    gameObject.GetComponent<ShapesObjectData>() != null &&
                    DrawingManager.GetInstance().shapesObjectData == gameObject.GetComponent<ShapesObjectData>())
                {

                    BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(tapAnimations[animIndex].pressAudioClips[audioIndex], 0.5f);
                }
                else
                {
                    BackgroundAmbienceController.instance.PlayOneShotClip(tapAnimations[animIndex].pressAudioClips[audioIndex], 0.5f);
                }
            }

            // Stays true until TapAnimationComplete runs, and blocks further taps until then.
            tapAnimationPlaying = true;

            if (this.GetComponent<ShapesObjectData>() != null && this.GetComponent<ShapesObjectData>().alreadyDrawn)
            {
                UnityAnalyticsManager.SendEvent(this.gameObject, UnityAnalytics.ID.Click_Draw_Object.ToString(), new System.Collections.Generic.Dictionary<string, object>{
                    {"Object Name", this.gameObject.name}
                });

                // The first-click event is sent once per object name, tracked by a stored key.
                if (!PlayerPrefsManager.HasKey("FirstClickDrawObject_" + this.gameObject.name))
                {
                    PlayerPrefsManager.SetBoolean("FirstClickDrawObject_" + this.gameObject.name, true);
                    UnityAnalyticsManager.SendEvent(this.gameObject, UnityAnalytics.ID.First_Click_Draw_Object.ToString(), new System.Collections.Generic.Dictionary<string, object>{
                        {"Object Name", this.gameObject.name}
                    });
                }
            }

            
        }
    }

    public void TapAnimationComplete()
    {
        tapAnimationPlaying = false;

        // Windmills return to "idle_spinning" only when not drawing; while drawing, no animation
        // is played for them.
        if (!isWindmill)
        {
            animator.Play("idle");
        }
        else if (!DrawingManager.GetInstance().isDrawing)
        {
            animator.Play("idle_spinning");
        }

        // An object left undrawn stays still, as when its drawing is left early.
        if (AIDriven && AIController != null && !isDrawing && (GetComponent<ShapesObjectData>() == null || GetComponent<ShapesObjectData>().alreadyDrawn))
        {
            AIController.SetAIActive(true);
        }
    }


    public void Bounce(BounceDirection bounceDirection)
    {
        // Each call restarts at full strength with progress 0.
        currentDirection = bounceDirection;
        bounceMultiplier = 1;
        currentBounceSpeed = 0;
        bouncing = true;
        // Up and Down bounces play the changePattern sound; Left and Right play changeColour.
        if(bounceDirection == BounceDirection.Down || bounceDirection == BounceDirection.Up)
        {
            BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(DrawingInputController.instance.changePattern, 1f);
        }
        else
        {
            BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(DrawingInputController.instance.changeColour, 1f);
        }
    }

	// Update is called once per frame
	void Update () {
        if (tapAnimationEnded)
        {
            tapAnimationEnded = false;
            TapAnimationComplete();
        }

        // Outside drawing, any bounce is cancelled and the item is not moved back.
        if (!isDrawing)
        {
            bouncing = false;
            return;
        }

        if (bouncing)
        {
            Bounce();
        }
	}

    private float bouncePos;

    private void Bounce()
    {
        // Progress rises from 0 toward 1; Mathf.Lerp clamps anything above 1.
        currentBounceSpeed += ((bounceSpeed / bounceMultiplier) * Time.deltaTime);
        // Left uses the rising half of the sine, so the item sweeps from startPos minus the offset
        // to startPos plus it. The other directions use the falling half, so they sweep back the
        // opposite way.
        if (currentDirection == BounceDirection.Left)
        {
            bouncePos = Mathf.Lerp(0, 0.5f, currentBounceSpeed);
        }
        else
        {
            bouncePos = Mathf.Lerp(0.5f, 1, currentBounceSpeed);
        }

        if (currentDirection == BounceDirection.Left || currentDirection == BounceDirection.Right)
        {
            transform.position = Vector3.Lerp(startPos - (bounceMoveMaxH * bounceMultiplier), startPos + (bounceMoveMaxH * bounceMultiplier),
                Mathf.Sin(Mathf.PI * bouncePos));
        }
        else
        {
            transform.position = Vector3.Lerp(startPos - (bounceMoveMaxV * bounceMultiplier), startPos + (bounceMoveMaxV * bounceMultiplier),
                Mathf.Sin(Mathf.PI * bouncePos));
        }
        // The multiplier goes 1, 0.5, 0.25, and 0.25 ends the bounce, so there are three passes
        // lasting 1/6, 1/12 and 1/24 seconds.
        if (currentBounceSpeed >= 1)
        {

            if(bounceMultiplier > 0.4f)
            {
                currentBounceSpeed = 0;
                bounceMultiplier *= 0.5f;
            }
            else
            {
                bouncing = false;
                bounceMultiplier = 1;
                bouncePos = 0.5f;
                // The final pass snaps the item back to its rest position.
                transform.position = startPos;
            }
        }
    }
    
}
