/*
 * Drives a butterfly that wanders around a point above the player's head while its sprite child
 * hops in small random steps. Update only moves it once the shape in butterflyShapes counts as
 * drawn or redrawn and no redraw is in progress. On the first such frame with canUpdate false, it
 * starts the Activate coroutine, which waits, plays the "tada" animation, picks fresh targets and
 * turns canUpdate on. DeactivateToDraw and the two Reactivate methods bracket a redraw, and
 * SetAnimationFollowActive switches movement from wandering to easing onto a given transform.
 */
using System.Collections;
using UnityEngine;

public class ButterFlyController : BaseAI
{
    public GameObject butterflyImage;
    public bool canUpdate;
    public ChapterController linkedChapter;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; it holds the most recently awakened butterfly.
    /// </summary>
    public static ButterFlyController instance;
    public ShapesObjectData butterflyShapes;

    public Transform rightLimit, leftLimit;

    #region Private Variables

    /// <summary>
    /// maxRangeDistanceMain scales the wander target's offset from the head point;
    /// maxRangeDistanceBounce scales the sprite's hop target in local space.
    /// </summary>
    private float maxRangeDistanceMain = 10, maxRangeDistanceBounce = .3f;
    private float timeTillChooseNextLocation, timeToLerpBounce, timeToLerpBounceMax = .6f;
    private float currentTimeOfLerpBounce, currentTimeOfLerpMainAnim;
    /// <summary>
    /// Delay before Activate plays its animation; ReactivateFromCancelDraw shortens it for one
    /// activation and Activate puts it back to 1.
    /// </summary>
    private float timeToWait = 1f;
    private Vector3 butterflyDestinationMain, butterflyDestinationBounce, butterflyOriginBounce;
    public float moveSpeed = 5;    

    private Vector3 lastPlayerPos;

    private bool firedActivation;

    private bool controlledByAnimator;
    private Transform animatorTransformToFollow;

    /// <summary>
    /// Added to the player position to get the point the wander target is measured from.
    /// </summary>
    private Vector3 ArtieTopOfHeadOffset = new Vector3(0, 4, 0);

    private bool redrawingShape;

    #endregion Private Variables

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        butterflyDestinationMain = this.transform.position;
        butterflyDestinationBounce = this.butterflyImage.transform.localPosition;
        butterflyOriginBounce = this.butterflyImage.transform.localPosition;

        PickNewDestinationMain();
        PickNewDestinationBounce();

        // Seeds the per-frame player delta so the first UpdatePosition call does not read the
        // whole player position as movement.
        lastPlayerPos = PlayerPosition.playerTransform.position;
    }

    public void SetAnimationFollowActive(Transform transformToFollow)
    {
        animatorTransformToFollow = transformToFollow;
        controlledByAnimator = true;
    }

    private void Update()
    {
        // Movement only runs when the shape is drawn and has had no action yet, or has been
        // redrawn, and in both cases no redraw is underway.
        if ((butterflyShapes.alreadyDrawn && !butterflyShapes.shapeActionOccured && !redrawingShape) || (butterflyShapes.shapeRedrawn && !redrawingShape))
        {
            if (canUpdate)
            {
                if (!controlledByAnimator)
                {
                    UpdateBounce();
                    UpdatePosition();
                }
                else
                {
                    UpdatePositionAnimation();
                }
            }
            else if (!firedActivation)
            {
                // firedActivation keeps the coroutine from starting again on every frame while it
                // waits; DeactivateToDraw clears it so the next opening of the gate starts a new
                // activation.
                firedActivation = true;
                StartCoroutine(Activate());
            }
        }
    }

    /// <summary>
    /// Stops movement and marks a redraw, so the gate in Update stays closed until Reactivate or
    /// ReactivateFromCancelDraw clears redrawingShape.
    /// </summary>
    public void DeactivateToDraw()
    {
        canUpdate = false;
        firedActivation = false;
        
        redrawingShape = true;

        butterflyShapes.gameObject.GetComponent<Animator>().Play("idle");
    }

    public void Reactivate()
    {
        redrawingShape = false;
    }

    public void ReactivateFromCancelDraw()
    {
        redrawingShape = false;
        timeToWait = 0.01f;
    }

    private IEnumerator Activate()
    {
        yield return new WaitForSeconds(timeToWait);        

        butterflyShapes.gameObject.GetComponent<Animator>().enabled = true;

        butterflyShapes.gameObject.GetComponent<Animator>().Play("tada");

        // Targets are rebuilt from the current positions so the butterfly resumes from where it is
        // rather than heading for stale targets.
        butterflyDestinationMain = this.transform.position;
        butterflyDestinationBounce = this.butterflyImage.transform.localPosition;
        butterflyOriginBounce = this.butterflyImage.transform.localPosition;

        PickNewDestinationMain();
        PickNewDestinationBounce();

        canUpdate = true;

        // Reset here so the time spent inactive is not read as player movement on the first
        // update.
        lastPlayerPos = PlayerPosition.playerTransform.position;

        timeToWait = 1f;
    }

    void UpdateBounce()
    {
        // A hop runs from butterflyOriginBounce to butterflyDestinationBounce over
        // timeToLerpBounce seconds; when it ends, the current spot becomes the next origin and the
        // timer restarts.
        currentTimeOfLerpBounce += Time.deltaTime;

        if (currentTimeOfLerpBounce < timeToLerpBounce)
        {
            butterflyImage.transform.localPosition = Vector3.Lerp(butterflyOriginBounce, butterflyDestinationBounce, currentTimeOfLerpBounce / timeToLerpBounce);
        }
        else
        {
            butterflyOriginBounce = butterflyImage.transform.localPosition;
            PickNewDestinationBounce();
            currentTimeOfLerpBounce = 0;
        }
    }

    #region Position Calculation

    private Vector3 changeThisFrame, nextPosition;

    private Vector3 playerPosDiff;
    private Vector3 ArtieTopOfHead;
    private void UpdatePosition()
    {
        ArtieTopOfHead = PlayerPosition.playerTransform.position + ArtieTopOfHeadOffset;

        playerPosDiff = PlayerPosition.playerTransform.position - lastPlayerPos;

        playerPosDiff.z = 0;

        lastPlayerPos = PlayerPosition.playerTransform.position;

        // Steps toward the target at moveSpeed units per second; the target is
        // butterflyDestinationMain offset from the head point, so it moves along with the player.
        changeThisFrame = Time.deltaTime * moveSpeed * Vector3.Normalize(butterflyDestinationMain + ArtieTopOfHead - this.transform.position);

        // Within 5 units of the target, a new target is picked that frame instead of moving, so
        // the butterfly never settles on a target.
        if (Vector3.Distance(this.transform.position, butterflyDestinationMain + ArtieTopOfHead) > 5)
        {
            nextPosition = new Vector3(this.transform.position.x + changeThisFrame.x, this.transform.position.y + changeThisFrame.y, this.transform.position.z);

            // Within 10 units of the head point, the player's x and y movement since last frame is
            // added, so the butterfly keeps pace while near the player.
            if (Vector3.Distance(this.transform.position, ArtieTopOfHead) < 10)
            {
                nextPosition = nextPosition + playerPosDiff;
            }                

            // Only x is clamped between the two limit transforms; y is left free.
            this.transform.position = new Vector3(Mathf.Clamp(nextPosition.x,leftLimit.transform.position.x,rightLimit.transform.position.x),nextPosition.y, nextPosition.z);
        }
        else
        {
            PickNewDestinationMain();
        }
    }
    #endregion Position Calculation

    private void UpdatePositionAnimation()
    {
        // Progress rises by half of deltaTime, so it reaches 1 after about two seconds. Lerping
        // from the current position with a growing fraction eases in quickly, and after that the
        // butterfly snaps to the followed transform every frame.
        currentTimeOfLerpMainAnim += Time.deltaTime / 2f;

        if (currentTimeOfLerpMainAnim < 1)
        {
            this.transform.position = Vector3.Lerp(this.transform.position, animatorTransformToFollow.position, currentTimeOfLerpMainAnim);
            // Brings the hopping sprite back to the parent's origin while it follows.
            butterflyImage.transform.localPosition = Vector3.Lerp(butterflyImage.transform.localPosition, new Vector3(0, 0, 0), currentTimeOfLerpMainAnim);
        }
        else
        {
            this.transform.position = animatorTransformToFollow.position;
        }
    }

    private void PickNewDestinationMain()
    {
        Vector2 randomPoint = Random.insideUnitCircle;
        // Flipping negative y keeps the target on the upper half of a circle of radius
        // maxRangeDistanceMain, so it is never below the head point.
        if (randomPoint.y < 0)
        {
            randomPoint.y = randomPoint.y * -1;
        }
        butterflyDestinationMain = new Vector3(randomPoint.x, randomPoint.y, 0) * maxRangeDistanceMain;
    }

    private void PickNewDestinationBounce()
    {
        Vector2 randomPoint = Random.insideUnitCircle;
        butterflyDestinationBounce = new Vector3(randomPoint.x, randomPoint.y, 0) * maxRangeDistanceBounce;
        // Hop duration scales with distance, at timeToLerpBounceMax per full 0.6 diameter. For
        // example, a 0.3 hop takes 0.6 / 0.6 * 0.3 = 0.3 seconds, and the longest possible hop of
        // 0.6 takes 0.6 seconds.
        timeToLerpBounce = (timeToLerpBounceMax / (maxRangeDistanceBounce * 2)) * Vector3.Distance(butterflyOriginBounce, butterflyDestinationBounce);
    }

    public override void SetAIActive(bool active)
    {
        // firedActivation is not reset here, so after a first activation, passing false leaves the
        // butterfly still until true is passed or DeactivateToDraw clears the flag.
        canUpdate = active;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
