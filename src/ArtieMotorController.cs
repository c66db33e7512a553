/*
 * Drives the player character's horizontal movement toward a tapped target by rolling a circular
 * Rigidbody2D with torque and capping its speed. MovementInput checks the target against the
 * current chapter's limits, clamps it, sets the walk or run state and moves the destination
 * marker. FixedUpdate then adds torque or brakes according to moveState until CheckIfAtDestination
 * flags arrival. A Restricted state blocks new targets during car mode, tractor mode, the
 * pencil-pull marker and calls from other scripts. Wall hits come from the animation controller's
 * flag, and Update and FixedUpdate share flags so that each contact gives one knockback push.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public enum MoveDirection
{
    Left,
    Right,
    None
}

[RequireComponent(typeof(ArtieAnimationController))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(ArtieInputController))]
[RequireComponent(typeof(CircleCollider2D))]

public class ArtieMotorController : MonoBehaviour
{
    /// <summary>
    /// Single shared instance assigned in Awake; other scripts reach the character through it, so
    /// only one should exist per scene.
    /// </summary>
    public static ArtieMotorController instance;
    
    public Rigidbody2D rb2D;

    public ArtieMoveState moveState;
    public MoveDirection moveDirection;

    public bool setCarMode;
    public bool setTractorMode;

    public ArtieImageController artie;

    /// <summary>
    /// Only the x component is used, as a torque: walking right adds -25000 and walking left adds
    /// +25000. In Unity 2D negative torque spins clockwise, which rolls the circle to the right.
    /// </summary>
    private Vector2 accelerationForce = new Vector2(-25000f, 0f);
    /// <summary>
    /// Run torque, used the same way as accelerationForce.x but smaller.
    /// </summary>
    private Vector2 accelerationForceRun = new Vector2(-4000f, 0f);

    public float maxWalkSpeed = 2f;
    public float maxRunSpeed = 4f;
    /// <summary>
    /// Dead zone in world units: targets closer than 0.5 in x are rejected by ValidateNewPosition
    /// or turned into Idle by the input handlers.
    /// </summary>
    private float minimumMoveStep = 0.5f;
    
    /// <summary>
    /// False while travelling. SetNewDestination clears it; CheckIfAtDestination, HitWall and wait
    /// triggers such as ArtieWaitHelper set it again.
    /// </summary>
    public bool reachedDestination = true;
    /// <summary>
    /// Target after clamping by SetDestinationPosition; arrival checks use only its x.
    /// </summary>
    private Vector3 destination = Vector3.zero;
    public GameObject destinationMarker;

    public bool pullingPencil;

    public GameObject artieAnimationRoot;

    public bool hasUmbrella;
    public bool inUmbrellaZone;
    public Transform umbrellaHandPosistion;

    public Transform crystalMarker;

    /// <summary>
    /// hitUpdateF is raised by FixedUpdate and hitUpdate by Update while the wall flag is set.
    /// fireOnce limits the knockback to one push per contact, and all three clear once the flag
    /// drops.
    /// </summary>
    private bool hitUpdateF;
    private bool hitUpdate;

    private bool fireOnce = false;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();

        moveState = ArtieMoveState.Idle;
        moveDirection = MoveDirection.Right;
    }

    private void FixedUpdate()
    {
        // While the wall flag is set, steering is skipped entirely, so the knockback from Update
        // is the only force this script adds.
        if(ArtieAnimationController.instance.hasHitWall)
        {
            if(!hitUpdateF)
            {
                hitUpdateF = true;
            }
            return;
        }
        else
        {
            hitUpdateF = false;
            hitUpdate = false;
        }

        // Also checked here so that arrival is caught on physics steps that run between frames.
        if(!reachedDestination)
        {
            CheckIfAtDestination();
        }

        // Walking and Running keep pushing until arrival, then fall back to Idle on the next step.
        // Idle and Restricted both brake through ArtieIdle.
        switch(moveState)
        {
            case ArtieMoveState.Idle:
                ZeroMovement();
                ArtieIdle();
                break;
            case ArtieMoveState.Walking:
                if(!reachedDestination)
                {
                    // ZeroMovement freezes rotation to stop the rolling, so rotation must be
                    // released before torque can turn the body again.
                    if(rb2D.freezeRotation)
                    {
                        rb2D.freezeRotation = false;
                    }
                    ArtieWalk();
                }
                else
                {
                    moveState = ArtieMoveState.Idle;
                }
                break;
            case ArtieMoveState.Running:
                if(!reachedDestination)
                {
                    if(rb2D.freezeRotation)
                    {
                        rb2D.freezeRotation = false;
                    }
                    ArtieRun();
                }
                else
                {
                    moveState = ArtieMoveState.Idle;
                }
                break;
            case ArtieMoveState.Restricted:
                ZeroMovement();
                ArtieIdle();
                break;
        }
    }

    private void Update()
    {
        if(!reachedDestination)
        {
            CheckIfAtDestination();
        }
        
        // The knockback needs the wall flag on two frames plus one physics step. The first frame
        // only sets hitUpdate, and the (-10000, 500) push fires on a later frame once FixedUpdate
        // has set hitUpdateF. The push always goes left and slightly up.
        if(ArtieAnimationController.instance.hasHitWall)
        {
            if(!hitUpdate)
            {
                hitUpdate = true;
            }
            else
            {
                if(hitUpdateF)
                {
                    if(!fireOnce)
                    {
                        rb2D.AddForce(new Vector2(-10000f, 500f));
                        fireOnce = true;
                    }
                }
            }
            return;
        }
        else
        {
            hitUpdateF = false;
            hitUpdate = false;
            fireOnce = false;
        }

        // Removes horizontal velocity and rolling every frame while idle, on top of the braking
        // done in FixedUpdate.
        if(moveState == ArtieMoveState.Idle)
        {
            ZeroMovement();
        }

        //If we are in car mode we just hacve Artie sit ontop of the driving body. 
        if(setCarMode)
        {
            ZeroMovement();

            // The character is carried by copying the car body's pose every frame. Gravity scale
            // is set to 0 so physics does not pull it off, and DisableCarMode restores a gravity
            // scale of 20.
            transform.position = CarController.instance.carBody.position;
            transform.rotation = CarController.instance.carBody.rotation;
            //Make sure artie doesn't slide
            rb2D.gravityScale = 0;
        }

        // Tractor mode only holds horizontal movement at zero; SetPreTractorMode has already set
        // Restricted and hidden the image.
        if(setTractorMode)
        {
            ZeroMovement();
        }
    }

    //Called from the input manager: uses a custom input manager that pairs with a driving script on screen
    public void MovementInput(ArtieInputState newInputState, Vector3 newDestination)
    {
        // New targets are ignored while Restricted, but the position is still forwarded to the car
        // below.
        if(moveState != ArtieMoveState.Restricted)
        {
            if(ValidateNewPosition(newDestination))
            {
                // Input states other than Walk and Run fall through the switch, but the marker is
                // still reset.
                switch(newInputState)
                {
                    case ArtieInputState.Walk:
                        HandleWalkInput(newDestination);
                        break;
                    case ArtieInputState.Run:
                        HandleRunInput(newDestination);
                        break;
                }

                // Hides the marker while a target is being chosen; TouchUp later drops it onto the
                // ground and shows it.
                destinationMarker.GetComponent<DestinationMarkerController>().Reset();
            }
        }

        if(CarController.instance != null)
        {
            if(setCarMode)
            {
                CarController.instance.UpdateInputPos(newDestination);
            }
        }
    }

    /// <summary>
    /// Example with minimumMoveStep 0.5 and the character at x = 3: a target at x = 4 walks right
    /// and x = 2 walks left. A target at x = 3.2 stops the character, sets Idle and leaves the
    /// destination unchanged.
    /// </summary>
    private void HandleWalkInput(Vector3 newDestination)
    {
        if(newDestination.x > transform.position.x + minimumMoveStep)
        {
            // Play Animation
            if(moveDirection != MoveDirection.Right)
            {
                // On a reversal, horizontal velocity is dropped first so the new torque does not
                // fight the old roll.
                ZeroMovement();
                moveDirection = MoveDirection.Right;
            }

            moveState = ArtieMoveState.Walking;
            SetNewDestination(newDestination);
        }
        else if(newDestination.x < transform.position.x - minimumMoveStep)
        {
            // Play animation
            if(moveDirection != MoveDirection.Left)
            {
                ZeroMovement();
                moveDirection = MoveDirection.Left;
            }
            moveState = ArtieMoveState.Walking;
            SetNewDestination(newDestination);
        }
        else
        {
            ZeroMovement();
            moveState = ArtieMoveState.Idle;
        }
    }

    /// <summary>
    /// Same split as HandleWalkInput, but sets Running so FixedUpdate uses the run torque and
    /// maxRunSpeed.
    /// </summary>
    private void HandleRunInput(Vector3 newDestination)
    {
        if(newDestination.x > transform.position.x + minimumMoveStep)
        {
            // Play Animation
            if(moveDirection != MoveDirection.Right)
            {
                ZeroMovement();
                moveDirection = MoveDirection.Right;
            }

            moveState = ArtieMoveState.Running;
            SetNewDestination(newDestination);
        }
        else if(newDestination.x < transform.position.x - minimumMoveStep)
        {
            // Play animation
            if(moveDirection != MoveDirection.Left)
            {
                ZeroMovement();
                moveDirection = MoveDirection.Left;
            }
            moveState = ArtieMoveState.Running;
            SetNewDestination(newDestination);
        }
        else
        {
            ZeroMovement();
            moveState = ArtieMoveState.Idle;
        }
    }

    /// <summary>
    /// Keeps vertical velocity so falling continues; freezing rotation stops the body from rolling
    /// on.
    /// </summary>
    public void ZeroMovement()
    {
        rb2D.freezeRotation = true;
        rb2D.velocity = new Vector2(0, rb2D.velocity.y);
    }

    /// <summary>
    /// Turning the restriction on also switches to the idleFeet animation. Turning it off returns
    /// to Idle without changing the animation.
    /// </summary>
    public void SetRestrictedMovementState(bool active)
    {
        if(active)
        {
            moveState = ArtieMoveState.Restricted;
            ArtieAnimationController.instance.ChangeAnimation(ArtieAnimationController.instance.animationList.idleFeet.animationName);
        }
        else
        {
            moveState = ArtieMoveState.Idle;
        }
    }
    /// <summary>
    /// Below maxWalkSpeed it adds torque on each physics step. Once horizontal speed reaches the
    /// cap, it sets x velocity to exactly the cap in the facing direction and keeps y.
    /// </summary>
    private void ArtieWalk()
    {
        if(CalcActualVelocity() < maxWalkSpeed)
        {
            if(moveDirection == MoveDirection.Left)
            {
                rb2D.AddTorque(-accelerationForce.x);
            }
            if(moveDirection == MoveDirection.Right)
            {
                rb2D.AddTorque(accelerationForce.x);
            }
        }
        else
        {
            if(moveDirection == MoveDirection.Left)
            {
                rb2D.velocity = new Vector2(-maxWalkSpeed, rb2D.velocity.y);
            }
            if(moveDirection == MoveDirection.Right)
            {
                rb2D.velocity = new Vector2(maxWalkSpeed, rb2D.velocity.y);
            }
        }
    }

    /// <summary>
    /// Mirrors ArtieWalk, using the run torque and maxRunSpeed.
    /// </summary>
    private void ArtieRun()
    {
        if(CalcActualVelocity() < maxRunSpeed)
        {
            if(moveDirection == MoveDirection.Left)
            {
                rb2D.AddTorque(-accelerationForceRun.x);
            }
            if(moveDirection == MoveDirection.Right)
            {
                rb2D.AddTorque(accelerationForceRun.x);
            }
        }
        else
        {
            if(moveDirection == MoveDirection.Left)
            {
                rb2D.velocity = new Vector2(-maxRunSpeed, rb2D.velocity.y);
            }
            if(moveDirection == MoveDirection.Right)
            {
                rb2D.velocity = new Vector2(maxRunSpeed, rb2D.velocity.y);
            }
        }
    }

    /// <summary>
    /// Halves horizontal speed on each step while it is above 1, then zeroes the whole velocity,
    /// vertical included. Example: vx = 4 becomes 2, then 1, then 0 on the third step.
    /// </summary>
    private void ArtieIdle()
    {
        if(Mathf.Pow(rb2D.velocity.x, 2) > 1)
        {
            rb2D.velocity = new Vector2(rb2D.velocity.x / 2, rb2D.velocity.y);
        }
        else
        {
            rb2D.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Equals the absolute horizontal speed; vertical motion is ignored.
    /// </summary>
    public float CalcActualVelocity()
    {
        return (Mathf.Sqrt(Mathf.Pow(rb2D.velocity.x, 2)));
    }

    /// <summary>
    /// Unlike MovementInput, this does no validation and changes neither state nor direction. The
    /// character only moves if moveState is Walking or Running.
    /// </summary>
    public void SetNewDestination(Vector3 newDestination)
    {
        SetDestinationPosition(newDestination);
        reachedDestination = false;
    }

    /// <summary>
    /// Returns true when the target is worth moving to. Past a chapter limit, the target is
    /// accepted if the character is more than 0.5 inside that limit or a neighbouring chapter
    /// exists; on the right, that chapter must also not be in ClampedZoneFreeMovement. Example:
    /// left limit at 0, character at 2, tap at -3 gives 0 &lt; 1.5, so true; with the character at
    /// 0.3 and no previous chapter, false. Inside the limits, the target must be more than 0.5 from
    /// the current x.
    /// </summary>
    private bool ValidateNewPosition(Vector3 newDestination)
    {
        if(newDestination.x < ChapterManager.instance.leftLimit.position.x)
        {
            if(ChapterManager.instance.leftLimit.position.x < transform.position.x - minimumMoveStep || ChapterManager.instance.previousChapter != null)
            {
                return true;
            }
        }
        else
        {
            if(newDestination.x > ChapterManager.instance.rightLimit.position.x)
            {
                if(ChapterManager.instance.rightLimit.position.x > transform.position.x + minimumMoveStep || (ChapterManager.instance.nextChapter != null && ChapterManager.instance.currentChapter.currentState != ChapterState.ClampedZoneFreeMovement))
                {
                    return true;
                }
            }
            else
            {
                if(newDestination.x < (transform.position.x - minimumMoveStep) || newDestination.x > (transform.position.x + minimumMoveStep))
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Called on release: unless Restricted, drops the marker onto the ground and shows it.
    /// </summary>
    public void TouchUp()
    {
        if(moveState != ArtieMoveState.Restricted)
        {
            destinationMarker.GetComponent<DestinationMarkerController>().FindGroundHeight();
        }
    }

    /// <summary>
    /// Clamps the target x to a chapter limit when no chapter lies beyond it, or on the right while
    /// the current chapter is in ClampedZoneFreeMovement; otherwise the target may lie past the
    /// limit. The marker takes the resulting x and y but keeps its own z.
    /// </summary>
    private void SetDestinationPosition(Vector3 newDestination)
    {
        if(newDestination.x < ChapterManager.instance.leftLimit.position.x)
        {
            if(ChapterManager.instance.previousChapter == null)
            {
                newDestination = new Vector3(ChapterManager.instance.leftLimit.position.x, newDestination.y, newDestination.z);
                destination = newDestination;
                destinationMarker.transform.position = new Vector3(ChapterManager.instance.leftLimit.position.x, destination.y, destinationMarker.transform.position.z);
            }
            else
            {
                destination = newDestination;
                destinationMarker.transform.position = new Vector3(destination.x, destination.y, destinationMarker.transform.position.z);
            }
        }
        else
        {
            if(newDestination.x > ChapterManager.instance.rightLimit.position.x)
            {
                if(ChapterManager.instance.nextChapter == null || ChapterManager.instance.currentChapter.currentState == ChapterState.ClampedZoneFreeMovement)
                {
                    newDestination = new Vector3(ChapterManager.instance.rightLimit.position.x, newDestination.y, newDestination.z);
                    destination = newDestination;
                    destinationMarker.transform.position = new Vector3(ChapterManager.instance.rightLimit.position.x, destination.y, destinationMarker.transform.position.z);
                }
                else
                {
                    destination = newDestination;
                    destinationMarker.transform.position = new Vector3(destination.x, destination.y, destinationMarker.transform.position.z);
                }
            }
            else
            {
                destination = new Vector3(newDestination.x, newDestination.y, newDestination.z);
                destinationMarker.transform.position = new Vector3(destination.x, destination.y, destinationMarker.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Arrival uses only x: within 0.35 when Walking, or within 0.5 in any other unrestricted
    /// state. Example walking to x = 10: at 9.7 the gap is 0.3, so reachedDestination becomes true.
    /// Restricted always counts as arrived, which ends walking or running.
    /// </summary>
    private void CheckIfAtDestination()
    {
        if(moveState != ArtieMoveState.Restricted)
        {
            if(moveState == ArtieMoveState.Walking)
            {
                if(transform.position.x > destination.x)
                {
                    if(transform.position.x - destination.x < .35f)
                    {
                        reachedDestination = true;
                    }
                }
                else
                {
                    if(destination.x - transform.position.x < .35f)
                    {
                        reachedDestination = true;
                    }
                }
            }
            else
            {
                if(transform.position.x > destination.x)
                {
                    if(transform.position.x - destination.x < .5f)
                    {
                        reachedDestination = true;
                    }
                }
                else
                {
                    if(destination.x - transform.position.x < .5f)
                    {
                        reachedDestination = true;
                    }
                }
            }
        }
        else
        {
            reachedDestination = true;
        }
    }

    /// <summary>
    /// The car trigger takes effect only after the car's shape has been drawn. The character then
    /// becomes Restricted, car mode starts on both scripts, and both audio layers switch to the
    /// road track.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!setCarMode)
        {
            if(other.CompareTag("car"))
            {
                if(CarController.instance.carShape.alreadyDrawn)
                {
                    moveState = ArtieMoveState.Restricted;
                    setCarMode = true;
                    artie.inCar = true;
                    CarController.instance.SetCarMode(true);

                    //Update Audio for driving.  
                    BackgroundMusicController.instance.ChangeAudio(AudioTrackType.Road);
                    BackgroundAmbienceController.instance.ChangeAudio(AudioTrackType.Road);
                }
            }
        }
    }

    /// <summary>
    /// Restricts movement and hides the character's image; SetTractorMode(false) shows it again.
    /// </summary>
    public void SetPreTractorMode()
    {
        moveState = ArtieMoveState.Restricted;
        artie.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaving tractor mode shows the image again but does not change moveState.
    /// </summary>
    public void SetTractorMode(bool active)
    {
        if(active)
        {
            setTractorMode = true;
        }
        else
        {
            setTractorMode = false;
            artie.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Before the pencil is held, reaching or passing the stand marker's x snaps the character to
    /// that x, restricts it and sets pullingPencil. This repeats on every stay callback while
    /// inside the trigger.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if(!ArtieAnimationController.instance.hasPencil)
        {
            if(other.CompareTag("ArtieStandMarker"))
            {
                if(transform.position.x >= other.transform.position.x)
                {
                    pullingPencil = true;
                    moveState = ArtieMoveState.Restricted;

                    transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Places the character at artiePos and restores Idle and a gravity scale of 20. It hands the
    /// active player position back through CarController.SetCarMode(false) and returns both audio
    /// layers to the current chapter's tracks.
    /// </summary>
    public void DisableCarMode(Vector3 artiePos)
    {
        moveState = ArtieMoveState.Idle;
        setCarMode = false;

        transform.position = artiePos;

        artie.inCar = false;

        if(CarController.instance != null)
        {
            CarController.instance.SetCarMode(false);
        }

        //Update Audio for driving.  
        BackgroundMusicController.instance.ChangeAudio(ChapterManager.instance.currentChapter.chapterAudioType);
        BackgroundAmbienceController.instance.ChangeAudio(ChapterManager.instance.currentChapter.chapterAudioTypeAmbient);

        rb2D.gravityScale = 20; 
    }

    /// <summary>
    /// Cancels input, stops movement and marks arrival so FixedUpdate does not resume walking.
    /// idleFeet is set before wallBump.
    /// </summary>
    public void HitWall()
    {
        ArtieInputController.instance.CancelInput();
        instance.ZeroMovement();
        instance.reachedDestination = true;

        ArtieAnimationController.instance.ChangeAnimation(ArtieAnimationController.instance.animationList.idleFeet.animationName);
        ArtieAnimationController.instance.ChangeAnimation(ArtieAnimationController.instance.animationList.wallBump.animationName, 0f);
    }
}
