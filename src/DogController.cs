/*
 * Runs a dog that follows the player along x by rolling a Rigidbody2D with torque. Update chooses
 * between Idle and Following from the distance to the player and an optional limit transform, and
 * adjusts a speed multiplier; FixedUpdate then applies the physics for that state. Restricted
 * holds the dog's horizontal motion and is entered at start, when a monster popup is shown (which
 * also plays a bark), or when the AI is disabled. FinishBarkAtMonster and SetAIActive(true) return
 * it to Idle, while canUpdate gates the follow logic and is toggled from outside.
 */
using UnityEngine;

public class DogController : BaseAI
{
    public DogState currentState;
    public Transform maxX, minX;
    bool moving = false;
    public Animator animator;
    public Transform limit;
    public MoveDirection limitDirection;
    public bool canUpdate;

    public bool barkingAtMonster;

    private float walkSpeed = 1.5f;
    private float runSpeed = 30f;

    private float maxMoveSpeed = 30f;
    /// <summary>
    /// Only x is used, as torque: moving right applies -10000 and moving left applies +10000, since
    /// positive, counter-clockwise torque rolls a body to the left.
    /// </summary>
    private Vector2 accelerationForce = new Vector2(-10000, 0);

    public static DogController instance;

    private Rigidbody2D rb2D;
    public MoveDirection moveDirection;

    /// <summary>
    /// Distances along x to the player: within 5.5 the dog stops, within 8.5 it counts as in range,
    /// and beyond 10 and 16 the speed multiplier aims for 0.8 and 1.2.
    /// </summary>
    private float maxRangeToStopMove = 5.5f;
    private float maxRangeFromPlayer = 8.5f;
    private float maxRangeToStartRun = 10f;
    private float maxRangeToStartSprint = 16f;

    private float playerSpeedMultiplyer = 1;

    private float delayToRun;
    private bool delayToRunSet;

    private bool matchPlayer;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Starting Restricted means the dog does nothing until SetAIActive(true) or
        // FinishBarkAtMonster moves it to Idle, since Update returns early in this state.
        currentState = DogState.Restricted;
        rb2D = GetComponent<Rigidbody2D>();
        moveDirection = MoveDirection.Right;
    }

    void OnEnable()
    {
        // Subscribed on every enable, as OnDisable removes it.
        MonsterPopupManager.Instance.OnShowPopup += ReactToMonsterPopup;
    }

    void OnDisable()
    {
        MonsterPopupManager.Instance.OnShowPopup -= ReactToMonsterPopup;
    }

    /// <summary>
    /// Also unsubscribed here; removing a handler that is not present does nothing for a C# event.
    /// </summary>
    void OnDestroy()
    {
        MonsterPopupManager.Instance.OnShowPopup -= ReactToMonsterPopup;
    }

    void ReactToMonsterPopup()
    {
        // Restricted keeps Update and FixedUpdate from changing state, so the dog stays held until
        // EndBark in DogEventHelper calls FinishBarkAtMonster.
        currentState = DogState.Restricted;
        moveDirection = MoveDirection.Right;

        if (animator)
        {
            animator.Play("bark");
        }
    }

    public void FinishBarkAtMonster()
    {
        currentState = DogState.Idle;
    }

    void FixedUpdate()
    {
        switch (currentState)
        {
            case DogState.Idle:
                ZeroMovement();
                DogIdle();
                break;

            case DogState.Following:
                // Idle and Restricted freeze rotation through ZeroMovement; it is released here so
                // the torque can roll the body.
                if (rb2D.freezeRotation)
                {
                    rb2D.freezeRotation = false;
                }
                DogMove();
                break;

            // special case where we don't want the dog
            // to have any sort of movement or change state
            // should only be for monster approaching code?
            case DogState.Restricted:
                break;
        }
    }

    private void SetNewDelayToRun()
    {
        delayToRun = -1;
        delayToRunSet = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentState == DogState.Restricted)
        {
            // Zeroing x velocity every frame keeps the dog from drifting while Restricted, and the
            // early return skips every state change.
            ZeroMovement();
            return;
        }

        if (canUpdate)
        {
            if (currentState == DogState.Idle)
            {
                animator.Play("idle");
                ZeroMovement();
            }

            // moving acts as hysteresis: the dog starts following beyond 8.5 units and only stops
            // once within 5.5. At 7 units it keeps following if already moving, and stays Idle if
            // it was stopped.
            if (InRange() && !moving)
            {
                currentState = DogState.Idle;
            }
            else
            {
                moving = true;
                if (PlayerPosition.playerTransform.position.x < transform.position.x)
                {
                    moveDirection = MoveDirection.Left;
                }
                else
                {
                    moveDirection = MoveDirection.Right;
                }

                if (limit != null)
                {
                    // A limit stops the dog only when it has reached or passed the limit on the
                    // limit's side and is still heading that way; turning back away from it
                    // resumes following.
                    if (limitDirection == MoveDirection.Left)
                    {
                        // We've hit the limit and can just stop moving
                        if (limit.transform.position.x >= transform.position.x && moveDirection == MoveDirection.Left)
                        {
                            currentState = DogState.Idle;
                        }
                        else
                        {
                            currentState = DogState.Following;
                        }
                    }
                    else
                    {
                        // We've hit the limit and can just stop moving
                        if (limit.transform.position.x <= transform.position.x && moveDirection == MoveDirection.Right)
                        {
                            currentState = DogState.Idle;
                        }
                        else
                        {
                            currentState = DogState.Following;
                        }
                    }
                }
                else
                {
                    currentState = DogState.Following;
                }

                if (InRangeStopMove())
                {
                    moving = false;
                }
            }
        }

        if (currentState == DogState.Following)
        {
            // The multiplier eases toward 1.2 beyond 16 units, toward 0.8 beyond 10, and toward
            // 0.6 within 8.5, and keeps its value between 8.5 and 10; DogMove uses it to scale the
            // cap on the dog's speed.
            if (Mathf.Abs(PlayerPosition.playerTransform.position.x - transform.position.x) > maxRangeToStartSprint)
            {
                playerSpeedMultiplyer = Mathf.Lerp(playerSpeedMultiplyer, 1.2f, Time.deltaTime);
            }
            else if (Mathf.Abs(PlayerPosition.playerTransform.position.x - transform.position.x) > maxRangeToStartRun)
            {
                playerSpeedMultiplyer = Mathf.Lerp(playerSpeedMultiplyer, 0.8f, Time.deltaTime);
            }
            else if (Mathf.Abs(PlayerPosition.playerTransform.position.x - transform.position.x) < maxRangeFromPlayer)
            {
                playerSpeedMultiplyer = Mathf.Lerp(playerSpeedMultiplyer, 0.6f, Time.deltaTime);
            }
            else if (Mathf.Abs(PlayerPosition.playerTransform.position.x - transform.position.x) < maxRangeToStopMove)
            {
                moving = false;
            }
        }
    }

    private void ZeroMovement()
    {
        rb2D.freezeRotation = true;
        rb2D.velocity = new Vector2(0, rb2D.velocity.y);
    }

    private void DogMove()
    {
        animator.Play("walk");
        if (moveDirection == MoveDirection.Left)
        {
            // An x scale of -1 mirrors the sprite for travel to the right.
            animator.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            animator.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }

        // When ArtieMotorController's body moves faster than 3 along x, the cap is that speed
        // times the multiplier, for example 10 times 1.2 gives 12; otherwise the cap eases toward
        // 7.
        if (Mathf.Abs(ArtieMotorController.instance.rb2D.velocity.x) > 3)
        {
            maxMoveSpeed = Mathf.Abs(ArtieMotorController.instance.rb2D.velocity.x) * (playerSpeedMultiplyer);
        }
        else
        {
            maxMoveSpeed = Mathf.Lerp(maxMoveSpeed, 7, Time.deltaTime);
        }

        // Below the cap, torque keeps speeding up the roll; at or above it, x velocity is set
        // straight to the cap in the direction of travel.
        if (CalcActualVelocity() < maxMoveSpeed)
        {
            if (moveDirection == MoveDirection.Left)
            {
                rb2D.AddTorque(-accelerationForce.x);
            }

            if (moveDirection == MoveDirection.Right)
            {
                rb2D.AddTorque(accelerationForce.x);
            }
        }
        else
        {
            if (moveDirection == MoveDirection.Left)
            {
                rb2D.velocity = new Vector2(-maxMoveSpeed, rb2D.velocity.y);
            }

            if (moveDirection == MoveDirection.Right)
            {
                rb2D.velocity = new Vector2(maxMoveSpeed, rb2D.velocity.y);
            }
        }
    }

    private void DogIdle()
    {
        // Halves x speed each physics step while it is above 1, then snaps it to zero; vertical
        // velocity is kept so gravity still acts.
        if (Mathf.Pow(rb2D.velocity.x, 2) > 1)
        {
            rb2D.velocity = new Vector2(rb2D.velocity.x / 2, rb2D.velocity.y);
        }
        else
        {
            rb2D.velocity = new Vector2(0, rb2D.velocity.y);
        }
    }

    private float CalcActualVelocity()
    {
        // The square root of the square is the absolute x speed.
        return Mathf.Sqrt(Mathf.Pow(rb2D.velocity.x, 2));
    }

    private bool InRange()
    {
        if (Mathf.Abs(PlayerPosition.playerTransform.position.x - transform.position.x) > maxRangeFromPlayer)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool InRangeStopMove()
    {
        if (Mathf.Abs(PlayerPosition.playerTransform.position.x - transform.position.x) > maxRangeToStopMove)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void SetAIActive(bool active)
    {
        // Disabling forces Restricted; enabling always lands in Idle, even if the dog was
        // Following before.
        if (!active)
        {
            currentState = DogState.Restricted;
        }
        else
        {
            currentState = DogState.Idle;
        }
    }
}
