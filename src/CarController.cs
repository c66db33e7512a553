/*
 * Drives a two-wheeled car with WheelJoint2D motors while the character is in car mode. A
 * touch-down on the right or left half of the screen sets dir, and Update clears it 0.1 s after
 * the last touch-down. FixedUpdate turns dir and the slope into motor speed changes. Outside car
 * mode the motors stop and the car is pinned to its parked x, and SetCarMode swaps the shared
 * PlayerPosition between car and character.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;


public class CarController : MonoBehaviour
{
    public static CarController instance;

    public Transform carBody;
    
    WheelJoint2D backWheel = null;
    WheelJoint2D frontWheel = null;

    public PlayerPosition carPP;
    public PlayerPosition artiePP;

    public GameObject carArtieAnimationRoot;

    public ShapesObjectData carShape; 

    private JointMotor2D motorBack;
	private JointMotor2D motorFront;

    public float dir;
    private float torqueDir;

    public AudioStartUp asu;

    /// <summary>
    /// Negative motor speed is forward here: dir = 1 lowers the speed toward -2000 and dir = -1
    /// raises it toward 1500.
    /// </summary>
    private float maxFwdSpeed = -2000f;
    private float maxBwdSpeed = 1500f;
    private float accelerationRate = 1500f;
    private float decelerationRate = -2500f; 
    private float brakeSpeed = 2500f;
    private float gravity = 20f;

    private float slope;

    private Rigidbody2D carRB;

    private float inputPos;

    public Vector3 lastParkedPos;

    private bool hadInput = false;
    private float timeSinceInput = 0f;

    private void OnEnable()
    {
        artiePP = ArtieMotorController.instance.gameObject.GetComponent<PlayerPosition>();

        EasyTouch.On_TouchDown += On_TouchDown;
    }

    private void OnDisable()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    private void Awake()
    {
        instance = this;
    }

    public void SetCarMode(bool active)
    {
        if(active)
        {
            carPP.SetAsActivePlayerPosition();
            carArtieAnimationRoot.SetActive(true);
        }
        else
        {
            artiePP.SetAsActivePlayerPosition();
            carArtieAnimationRoot.SetActive(false);
        }
    }



    private void OnDestroy()
    {
        UnsubscribeEvent();

        instance = null;
    }

    void Start()
    {
		carRB = GetComponent<Rigidbody2D>();

        // Needs at least two WheelJoint2D components: the first is the back wheel and the second
        // the front.
        frontWheel = GetComponents<WheelJoint2D>()[1];
        backWheel = GetComponent<WheelJoint2D>();

		// JointMotor2D is a struct, so these are copies; FixedUpdate writes them back to the
		// joints on each step.
		motorBack = backWheel.motor;
		motorFront = frontWheel.motor;

        //Lower the center of gravity from the mass ot the car
        carRB.centerOfMass -= new Vector2(.0f, 3f);

        lastParkedPos = transform.position;
    }

    void FixedUpdate()
	{
        if(ArtieMotorController.instance.setCarMode)
        {
            slope = transform.localEulerAngles.z;

            //We need to correct the slope when it goes negative.  the eulerAngle reads 360-0  we want -180-180.  
            if(slope >= 180)
            {
                // Example: a reading of 350 becomes -10.
                slope = slope - 360;
            }

            //For when we are moving forwards.  
            if(dir != 0f)
            {
                // Speed changes by dir * 1500 - 1600 * sin(slope) per second, clamped between
                // -2000 and 1500. Example driving forward on a 10 degree slope: sin is about 0.17,
                // so speed falls by about 1222 per second instead of 1500.
                motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - ((dir * accelerationRate) - gravity * Mathf.Sin(slope * Mathf.PI / 180f) * 80f) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);

                motorFront.motorSpeed = Mathf.Clamp(motorFront.motorSpeed - ((dir * accelerationRate) - gravity * Mathf.Sin(slope * Mathf.PI / 180f) * 80f) * Time.deltaTime, maxFwdSpeed, maxBwdSpeed);
            }

            //When we let go of the button and are slowing down still going forwards or if we let go and are going backwards.  
            if((dir == 0f && motorBack.motorSpeed < 0f) || (dir == 0f && motorBack.motorSpeed == 0f && slope < 0))
            {
                // With no input and forward speed, speed rises by 2500 plus 1600 * sin(slope) per
                // second. The upper clamp of 0 keeps it from crossing into reverse.
                motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180f) * 80f) * Time.deltaTime, maxFwdSpeed, 0);
                motorFront.motorSpeed = Mathf.Clamp(motorFront.motorSpeed - (decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180f) * 80f) * Time.deltaTime, maxFwdSpeed, 0);
            }

            //When we let go of the button and are slowing down still going backwards or when we let go and are going forwards.  
            else if((dir == 0f && motorBack.motorSpeed > 0f) || (dir == 0f && motorBack.motorSpeed == 0f && slope > 0))
            {
                // With no input and reverse speed, speed falls by 2500 minus 1600 * sin(slope) per
                // second. It is clamped to the range 0 to 1500.
                motorBack.motorSpeed = Mathf.Clamp(motorBack.motorSpeed - (-decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180f) * 80f) * Time.deltaTime, 0, maxBwdSpeed);
                motorFront.motorSpeed = Mathf.Clamp(motorFront.motorSpeed - (-decelerationRate - gravity * Mathf.Sin(slope * Mathf.PI / 180f) * 80f) * Time.deltaTime, 0, maxBwdSpeed);
            }
        }
        else
        {
            motorBack.motorSpeed = 0f;
            motorFront.motorSpeed = 0f;

            // lastParkedPos is set only in Start, so outside car mode the car keeps its starting x
            // while y is left to physics.
            transform.position = new Vector3(lastParkedPos.x, transform.position.y, transform.position.z);
        }

        backWheel.motor = motorBack;
        frontWheel.motor = motorFront;
	}

    private void Update()
    {
        if(hadInput)
        {
            asu.SetMovingState(true);

            timeSinceInput += Time.deltaTime;
            // Touch-down is the only input event used, so each tap holds dir for 0.1 s, and the
            // audio moving state follows it.
            if(timeSinceInput > .1f)
            {
                hadInput = false;
                dir = 0f;
                asu.SetMovingState(false);
            }
        }
    }

    void On_TouchDown(Gesture gesture)
    {
        if(ArtieMotorController.instance.setCarMode)
        {
            // Screen.width / 2 is integer division. A touch exactly on that x keeps the previous
            // dir but still refreshes the timer.
            if(gesture.position.x > Screen.width / 2)
            {
                dir = 1f; 
            }
            else if(gesture.position.x < Screen.width / 2)
            {
                dir = -1f;
            }

            hadInput = true;
            timeSinceInput = 0f;  
        }
    }

    public void UpdateInputPos(Vector3 position)
    {

    }

    /// <summary>
    /// Stops both motors at once by writing the zeroed copies back to the joints.
    /// </summary>
    public void DisableCarMode()
    {
        motorBack.motorSpeed = 0f;
        motorFront.motorSpeed = 0f;

        backWheel.motor = motorBack;
        frontWheel.motor = motorFront;
    }
}
