/*
 * Turns swipes on the current shape into color and pattern changes, and turns a circular stroke
 * into a roulette of random customizations that slows down until it stops. StartCustomizing takes
 * the shape from DrawingManager, and a coroutine sets inputActived after a short delay;
 * FinishCustomizing clears it. The EasyTouch swipe handlers fill storedPositions and apply the
 * changes. Update drives the roulette and, when there is no tutorial, an idle helper that
 * alternates vertical and horizontal hints. In simulation mode the tutorial's helper hand plays
 * demo swipes, and the swipe handlers only accept the user's copy of the demo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

public class CustomizeInputController : MonoBehaviour
{
	[Header("Designer")]
	public bool rouletteActived;

	/// <summary>
	/// Roulette timing in seconds. Each random change waits changingDelayRoullete, which starts at
	/// minDelayRoulette and grows after every step. Once it passes maxDelayRoulette the roulette
	/// stops.
	/// </summary>
	private float maxDelayRoulette = 0.7f;
	private float minDelayRoulette = 0.15f;
	/// <summary>
	/// Copied into currentbrakingSpeed at roulette start and squared after each step, so the delay
	/// grows faster and faster: 1.01, 1.0201, 1.0406, 1.0829.
	/// </summary>
	private float brakingSpeedDelayRoulette = 1.01f;
	private float currentbrakingSpeed;
	/// <summary>
	/// Time of the last roulette change; -1 means no roulette is running.
	/// </summary>
	private float startTimeRoulette = -1.0f;
	private float changingDelayRoullete;

	private float startTimeCircleGesture = -1.0f;
	public float timeCircleToMinSpeed = 0.3f;
	public float timeCircleToMaxSpeed = 1.25f;

	[Header("Preconfig (Don't touch)")]
	public bool inputActived;

	private	ShapesObjectData	objectData;

	/// <summary>
	/// Screen positions of the current swipe, in order. They are cleared at swipe start and read by
	/// DetectCircleGesture.
	/// </summary>
	private List<Vector2> storedPositions;
	/// <summary>
	/// Set when the current swipe was recognised as a circle, so the swipe end does not also apply
	/// a directional change.
	/// </summary>
	private bool circleGesture;

    // SIMULATING MODE
    public bool simulatingMode;
    private TutorialController tutorialController;
    private int countSimulatedSwipes;
    /// <summary>
    /// Set when the demo reaches a step the user must copy; only then does OnSwipeEnd accept the
    /// matching swipe.
    /// </summary>
    private bool waitingFirstResponse;
    /// <summary>
    /// Set after a demo swipe is counted. While it is set, further demo swipes replay the current
    /// change without advancing countSimulatedSwipes.
    /// </summary>
    private bool waintingResponse;
    /// <summary>
    /// Time of the last demo swipe. Update shows the customizing canvas once
    /// delayAppearsButton_Simulation has passed since then; -1 means nothing is pending.
    /// </summary>
    private float lastTimeSwipe_Simulation = -1.0f;

    // DEBUG ANALYTICS
    public int countChangeColors;
    public int countChangePatterns;
    public int countChangeCircles;

	// GREY HELPER
	private float lastTimeChange = -1.0f;
	/// <summary>
	/// Idle hints run only when DrawingManager reports no tutorial. lastTimeChange marks the last
	/// swipe or hint, and isVerticalHelperMovement picks which hint plays next.
	/// </summary>
	private bool helperActived;
	private bool isVerticalHelperMovement;

	void Start()
	{
		// The helper and simulation code use this component directly, so it must sit on the same
		// GameObject.
		tutorialController = GetComponent<TutorialController>();

		storedPositions = new List<Vector2>();
	}

	void Update()
	{
		if (inputActived)
		{
			if (!simulatingMode)
			{
				if (helperActived)
				{
					// A negative lastTimeChange starts the idle timer on the first helper frame.
					if (lastTimeChange < 0.0f)
					{
						lastTimeChange = Time.time;
					}

					// After delay_HelperCustomizing seconds without a swipe, play the next hint
					// and restart the timer. Swipes push lastTimeChange forward, so hints only
					// appear while the user is idle.
					if (lastTimeChange > 0.0f && lastTimeChange + tutorialController.delay_HelperCustomizing < Time.time)
					{
						if (isVerticalHelperMovement)
						{
							tutorialController.StartCustomizing_VerticalHelper(objectData);
						}
						else
						{
							tutorialController.StartCustomizing_HorizontalHelper(objectData);
						}

						isVerticalHelperMovement = !isVerticalHelperMovement;
						lastTimeChange = Time.time;
					}
				}

				// Roulette step, run once the current delay has elapsed since the last change.
				// Example: the first step comes 0.15 s after StartRoulette, and at 60 fps the
				// delay then grows by about 1.01/60 ≈ 0.017 s.
				if (startTimeRoulette > 0.0f && changingDelayRoullete < Time.time - startTimeRoulette)
				{
					startTimeRoulette = Time.time;
					changingDelayRoullete += currentbrakingSpeed * Time.deltaTime;
					currentbrakingSpeed *= currentbrakingSpeed;
					// The clamp keeps the repeated squaring from growing without bound.
					currentbrakingSpeed = Mathf.Clamp(currentbrakingSpeed, 0.0f, 5000.0f);

					objectData.RandomCustomization();

					// Past maxDelayRoulette (0.7 s) the roulette ends, and both fields return to
					// their -1 sentinels.
					if (changingDelayRoullete > maxDelayRoulette)
					{
						changingDelayRoullete = -1.0f;
						startTimeRoulette = -1.0f;
					}
				}
			}
			// Simulated mode
			else
			{
				if (lastTimeSwipe_Simulation > 0.0f && lastTimeSwipe_Simulation + tutorialController.delayAppearsButton_Simulation < Time.time)
				{
					// Resetting the timer to -1 makes this one-shot, so the canvas is not
					// reactivated every frame.
					lastTimeSwipe_Simulation = -1.0f;
					if (DrawingManager.GetInstance().isCustomizingMode)
					{
						DrawingManager.GetInstance().customizingCanvas.SetActive(true);
					}
				}
			}
		}
		else
		{
			// With input off, a running roulette is stopped when its next step falls due, without
			// another random change.
			if (startTimeRoulette > 0.0f && changingDelayRoullete < Time.time - startTimeRoulette)
			{
				changingDelayRoullete = -1.0f;
				startTimeRoulette = -1.0f;
			}
		}
	}

	// SIMULATING
	// First interation of simulted touches to objects: color and pattern
	public void InitializeSimulation()
	{
		simulatingMode = true;
		waitingFirstResponse = false;
        tutorialController.helperHand.OnFinishSimulatedSwipe += OnFinishSimulatedSwipe;
		countSimulatedSwipes = 0;

		// Starting the timer now lets Update show the canvas if no demo swipe arrives within the
		// delay.
		lastTimeSwipe_Simulation = Time.time;
	}

	/// <summary>
	/// Ends demo mode: shows the canvas, detaches from the helper hand and cancels the pending
	/// canvas timer.
	/// </summary>
	void FinishSimulation()
	{
		DrawingManager.GetInstance().customizingCanvas.SetActive(true);
		simulatingMode = false;
		tutorialController.helperHand.OnFinishSimulatedSwipe -= OnFinishSimulatedSwipe;
		lastTimeSwipe_Simulation = -1.0f;
	}

	/// <summary>
	/// Called by the helper hand after each demo swipe. Swipe numbers 1 to timesSimulatedSwipeColor
	/// scroll the color right, and the next timesSimulatedSwipePattern scroll the pattern down.
	/// Example with 2 color swipes and 1 pattern swipe: numbers 1 and 2 are colors, 3 is the
	/// pattern, and waitingFirstResponse is set at 2 and at 3.
	/// </summary>
	void OnFinishSimulatedSwipe()
	{
		// While a response is awaited, the demo repeats the same change and the counter does not
		// advance.
		if (waintingResponse)
		{
			if (countSimulatedSwipes <= tutorialController.timesSimulatedSwipeColor)
			{
				objectData.ScrollColor(1);
                objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Right);
            }
            else if (countSimulatedSwipes <= tutorialController.timesSimulatedSwipeColor + tutorialController.timesSimulatedSwipePattern)
			{
				objectData.ScrollPattern(-1);
                objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Down);
            }
        }
        else
        {
			// Count this demo swipe and restart the canvas timer.
			waintingResponse = true;
			countSimulatedSwipes++;
			lastTimeSwipe_Simulation = Time.time;
            // At the last color swipe and the last pattern swipe, the user is asked to copy the
            // demo.
            if (countSimulatedSwipes == tutorialController.timesSimulatedSwipeColor ||
				countSimulatedSwipes == tutorialController.timesSimulatedSwipeColor + tutorialController.timesSimulatedSwipePattern)
            {
                waitingFirstResponse = true;
            }

            if (countSimulatedSwipes <= tutorialController.timesSimulatedSwipeColor)
            {
                objectData.ScrollColor(1);
                objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Right);
            }
            else if (countSimulatedSwipes <= tutorialController.timesSimulatedSwipeColor + tutorialController.timesSimulatedSwipePattern)
            {
                objectData.ScrollPattern(-1);
                objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Down);
            }
        }
    }

	/// <summary>
	/// Begins the roulette: the first change comes after minDelayRoulette, and the braking
	/// multiplier is reset.
	/// </summary>
	void StartRoulette()
	{
        countChangeCircles++;

		startTimeRoulette = Time.time;
		startTimeCircleGesture = Time.time;
		changingDelayRoullete = minDelayRoulette;
		currentbrakingSpeed = brakingSpeedDelayRoulette;
	}

	/// <summary>
	/// Clears the analytics counters, takes the shape being customized from DrawingManager and
	/// calls SetStartPos on its EnvironmentItemController.
	/// </summary>
	public void StartCustomizing()
	{
		countChangeColors = 0;
		countChangePatterns = 0;

		// The coroutine runs only up to its first yield here, so objectData is assigned below
		// before the coroutine resumes and reads objectData.name.
		StartCoroutine(StartCustomizinigTimer());

		objectData = DrawingManager.GetInstance().shapesObjectData;
		objectData.gameObject.GetComponent<EnvironmentItemController>().SetStartPos();

        if (!DrawingManager.GetInstance().HasTutorial())
		{
			helperActived = true;
		}
		else
		{
			helperActived = false;
		}
	}

	/// <summary>
	/// After 0.3 s, enables input, clears any leftover circle flag and starts the idle-hint timer.
	/// Arrows are shown for every shape except the one named "Butterfly shapes".
	/// </summary>
	IEnumerator StartCustomizinigTimer()
	{
		yield return new WaitForSeconds(0.3f);

		inputActived = true;
		circleGesture = false;
		lastTimeChange = Time.time;

		if (objectData.name.CompareTo("Butterfly shapes") != 0)
		{
			tutorialController.EnableArrows();
		}
	}

	/// <summary>
	/// Disables input and idle hints, and hides the arrows with the same shape-name exception as at
	/// start.
	/// </summary>
	public void FinishCustomizing()
	{
		inputActived = false;
		helperActived = false;

		// Finishing before the demo was copied ends the simulation, and its hand, too.
		if (simulatingMode)
		{
			FinishSimulation();
			tutorialController.FinishCustomizing_Simulated();
		}

		if (objectData.name.CompareTo("Butterfly shapes") != 0)
		{
			tutorialController.DisableArrows();
		}
    }

    void OnSwipeStart(Gesture gesture)
    {
		if (simulatingMode)
		{
			return;
		}

		if (inputActived)
        {
			// Each new swipe starts a fresh position list for circle detection.
			storedPositions.Clear();
			startTimeCircleGesture = Time.time;
		}
    }

    void OnSwipe(Gesture gesture)
    {
		if (simulatingMode)
		{
			return;
		}

		if (inputActived)
        { 
			// Every touch position of the swipe is recorded; DetectCircleGesture needs at least
			// four of them.
			storedPositions.Add(gesture.position);
        }
    }

    /// <summary>
    /// In demo mode, a swipe counts only once waitingFirstResponse is set and only if its direction
    /// matches the current step; other directions are ignored.
    /// </summary>
    void OnSwipeEnd(Gesture gesture)
    {
		if (simulatingMode)
		{
            if (waitingFirstResponse)
			{
				if (countSimulatedSwipes <= tutorialController.timesSimulatedSwipeColor)
				{
					switch (gesture.swipe)
						{
						// Copying the color demo with either left or right clears both waiting
						// flags, so the next demo swipe advances the counter.
						case EasyTouch.SwipeDirection.Left:
							objectData.ScrollColor(-1);
                            objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Left);
                            waitingFirstResponse = false;
							tutorialController.FinishCustomizing_SimulatedColors();
							waintingResponse = false;
							break;
						case EasyTouch.SwipeDirection.Right:
							objectData.ScrollColor(1);
							objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Right);
							waitingFirstResponse = false;
							tutorialController.FinishCustomizing_SimulatedColors();
							waintingResponse = false;
							break;
						}
					}
				else if (countSimulatedSwipes <= tutorialController.timesSimulatedSwipeColor + tutorialController.timesSimulatedSwipePattern)
				{
					switch (gesture.swipe)
					{
						case EasyTouch.SwipeDirection.Down:
							objectData.ScrollPattern(-1);
							objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Down);
							waitingFirstResponse = false;
							waintingResponse = false;
							// The demo ends only after the last pattern step; earlier pattern
							// copies leave simulation running.
							if (countSimulatedSwipes >= tutorialController.timesSimulatedSwipeColor + tutorialController.timesSimulatedSwipePattern)
							{
								FinishSimulation();
							}
							tutorialController.FinishCustomizing_Simulated();
							DrawingManager.GetInstance().HighlightButton();
							break;
						case EasyTouch.SwipeDirection.Up:
							objectData.ScrollPattern(1);
							objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Up);
							waitingFirstResponse = false;
							waintingResponse = false;
							if (countSimulatedSwipes >= tutorialController.timesSimulatedSwipeColor + tutorialController.timesSimulatedSwipePattern)
							{
								FinishSimulation();
                            }
							tutorialController.FinishCustomizing_Simulated();
							DrawingManager.GetInstance().HighlightButton();
							break;
						}
					}
				}
			}
        else
        {
            // Normal mode: a swipe already turned into a roulette changes nothing. Otherwise its
            // direction picks the change, vertical for pattern and horizontal for color, and each
            // change is counted for analytics.
            if (inputActived && !circleGesture)
            {
				DrawingManager.GetInstance().CheckCustomizingCanvas();

                if (helperActived)
				{
					// A real swipe postpones the next idle hint.
					lastTimeChange = Time.time;
				}

				switch (gesture.swipe)
                {
                    case EasyTouch.SwipeDirection.Down:
						objectData.ScrollPattern(-1);
						countChangePatterns++;
						objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Down);
						break;
                    case EasyTouch.SwipeDirection.Up:
						objectData.ScrollPattern(1);
						countChangePatterns++;
						objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Up);
						break;
                    case EasyTouch.SwipeDirection.Left:
						objectData.ScrollColor(-1);
						countChangeColors++;
						objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Left);
						break;
                    case EasyTouch.SwipeDirection.Right:
						objectData.ScrollColor(1);
						countChangeColors++;
						objectData.gameObject.GetComponent<EnvironmentItemController>().Bounce(BounceDirection.Right);
						break;
				}
			}

			// Reset for the next swipe, whether or not input was active.
			startTimeCircleGesture = -1.0f;
            circleGesture = false;
        }
    }

	/// <summary>
	/// Treats the stroke as a circle when its first and last points face the same way from the
	/// centroid (within 20°) and some point lies opposite the first (within 20°). Example:
	/// (1,0),(0,1),(-1,0),(0,-1),(1,0) has centroid (0.2,0). Start and end both point along +x and
	/// (-1,0) points along -x, so the roulette starts.
	/// </summary>
	public void DetectCircleGesture(Gesture gesture)
	{       
		if (simulatingMode)
		{
			return;
		}

		if (storedPositions.Count < 4)
		{
			return;
		}

		Vector2 middlePos = Vector2.zero;
		for (int i = 0; i < storedPositions.Count; i++)
		{
			middlePos += storedPositions[i];
		}
		middlePos = middlePos / storedPositions.Count;

		Vector2 startDir = (storedPositions[0] - middlePos).normalized;
		Vector2 endDir = (storedPositions[storedPositions.Count - 1] - middlePos).normalized;

		if (Vector3.Angle(startDir, endDir) < 20.0f)
		{
			for (int i = 1; i < storedPositions.Count; i++)
			{
				Vector2 eachDir = (storedPositions[i] - middlePos).normalized;
				float angle = Vector3.Angle(-startDir, eachDir);
				if (angle < 20.0f)
				{
					circleGesture = true;
					// Clearing the list stops a second detection from the same stroke.
					storedPositions.Clear();
					StartRoulette();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Handlers are attached while the component is enabled. OnDisable and OnDestroy both detach
	/// them, and removing an absent handler from a C# event has no effect.
	/// </summary>
	public void OnEnable()
	{
		EasyTouch.On_Swipe += OnSwipe;
		EasyTouch.On_SwipeStart += OnSwipeStart;
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
	}

	public void OnDisable()
	{
		UnsubscribeEvent();
	}
	void OnDestroy()
	{
		UnsubscribeEvent();
	}

	void UnsubscribeEvent()
	{
		EasyTouch.On_Swipe -= OnSwipe;
		EasyTouch.On_SwipeStart -= OnSwipeStart;
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
	}
}
