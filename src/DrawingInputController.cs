/*
 * Turns EasyTouch gestures into drawing a shape one line at a time. A drag must start on a corner
 * (locator) of an undrawn line and stay inside that line's band until it comes within reach of the
 * opposite corner, and then DrawingManager marks the line done. OnTouchStart, OnSwipe and
 * OnTouchUp keep currentGesture and dragging up to date, and Update polls each frame, routing to
 * HandleUserInput or, in simulating mode, to HandleSimulatedInput, which follows the tutorial
 * helper hand. IsInsideAnyCorner and IsInsideCorner fill currentLineAreas, IsStillInsideLine and
 * DetermineCurrentSide narrow it to one line with its start and target corners, and ResetDragInput
 * clears it. Initialize must run first, since it sets shapeData, the world-space thickness and
 * inputActived.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using System;
using DG.Tweening;

/// <summary>
/// Awake takes the camera, SwipeLineManager, TutorialController and AudioSourceController from
/// components on this same GameObject.
/// </summary>
public class DrawingInputController : MonoBehaviour
{
    /// <summary>
    /// Gates all per-frame input handling and touch starts. Initialize sets it to true and OnFinish
    /// sets it to false.
    /// </summary>
    [HideInInspector]
    public bool inputActived = false;
    [Range(0, 100)]
    [Header("Designer")]
    public float drawThinckness = 3;

    /// <summary>
    /// Initialize sets it to one fifth of fixedDrawThinckness, and this class never reads it.
    /// </summary>
    public float widthDrawnLines;

    /// <summary>
    /// IsStillInsideLine turns it on when a curved candidate is dropped. While it is on, moving
    /// back toward the start can fail the drag and IsInsideCorner accepts no corner. ResetDragInput
    /// clears it.
    /// </summary>
    private bool dirRestriction = false;
    /// <summary>
    /// DetermineTargetConer sets it to true when the drag starts at locatorA. It is not read in
    /// this class.
    /// </summary>
    private bool CWRestriction = true;
    /// <summary>
    /// How far the finger may move back toward the starting corner, as a percentage of
    /// fixedDrawThinckness, before the direction check fails the drag.
    /// </summary>
    public float toleranceDirRestriction = 10;
    /// <summary>
    /// Computed in Initialize. For example, a thickness of 0.5 with a tolerance of 10 gives 0.05
    /// world units.
    /// </summary>
    private float fixedToleranceDirRestriction;

    public AudioClip endCorrectClip;
    public AudioClip endWrongClip;
    public AudioClip progressClip;
    public AudioClip startClip;
    public AudioClip fillClip;
    public AudioClip changeColour;
    public AudioClip changePattern;
    public AudioClip completeDrawing;
    public AudioClip completeDrawingComplete;
    public AudioClip finishCustomise;

    [Header("Preconfig")]
    public float fixedDrawThinckness;
    public GameObject shapeControllerPrefab;
    public ShapeManager shapeManager;
    public ShapeData shapeData;

    public static DrawingInputController instance;
    public Camera drawingCamera;
    /// <summary>
    /// Latest gesture of the finger being tracked. Every position check converts its screen
    /// position through drawingCamera.
    /// </summary>
    private Gesture currentGesture;
    private SwipeLineManager swipeLineManager;

    [NonSerialized]
    public bool dragging = false;

    /// <summary>
    /// -1 while the drag has not yet settled on one line. Otherwise it is an index into
    /// shapeData.lineDataList.
    /// </summary>
    [HideInInspector]
    public int currentIndexLine = -1;
    /// <summary>
    /// Point nearest to targetCorner reached so far in this drag, used to spot moving back toward
    /// the start.
    /// </summary>
    public Vector3 pointCloserToTargetCorner;
    /// <summary>
    /// Position of the corner that IsInsideCorner hit last, passed to StartSwipe as the start of
    /// the trail.
    /// </summary>
    private Vector3 cornerPositionAux;
    public AudioSourceController audioController;
    private Vector3 lastPosClipPlayed;
    /// <summary>
    /// Distance the finger must travel between progress sounds. DetermineTargetConer sets it for
    /// each line.
    /// </summary>
    private float distanceToPlayClip;
    /// <summary>
    /// At 0.5 the spacing is the line length divided by 5, so a line gets about five progress
    /// sounds.
    /// </summary>
    private float frequenceProgressClip = 0.5f;
    private int countTries = 0;
    private int countFailedTries = 0;

    /// <summary>
    /// While true, touch events are ignored and the helper hand's position drives the drag.
    /// </summary>
    public bool simulatingMode;
    private Vector3 positionSimulatedHand;
    private TutorialController tutorialController;
    Vector3 targetCorner = Vector3.zero;
    Vector3 startingCorner = Vector3.zero;
    /// <summary>
    /// Only when this is set does Update replay the helper drawing after the player has been idle.
    /// </summary>
    private bool helperActived;

    /// <summary>
    /// Holds up to two candidate lines, since two lines can meet at the touched corner. Entries are
    /// set to null as the finger leaves their band, until one line remains.
    /// </summary>
    private LineArea[] currentLineAreas = new LineArea[2];
    /// <summary>
    /// Base time for the helper's idle timer. A negative value means it is unset.
    /// </summary>
    private float lastTimeCompletedLine = -1;

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the last component to awake wins.
        instance = this;
        drawingCamera = GetComponent<DrawingManager>().drawingCamera;
        swipeLineManager = GetComponent<SwipeLineManager>();
        tutorialController = GetComponent<TutorialController>();
        audioController = GetComponent<AudioSourceController>();
    }

    public static DrawingInputController GetInstance()
    {
        return instance;
    }

    public void OnEnable()
    {
        // OnDisable removes these handlers and OnDestroy removes them again. Removing a handler
        // that is not subscribed does nothing.
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_Swipe += OnSwipe;
    }

    public void OnDisable()
    {
        UnsubscribeEvent();
    }

    private void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_Swipe -= OnSwipe;
    }

    void Update()
    {
        if (!inputActived)
            return;

        if (simulatingMode)
        {
            UpdateSimulationHand();
            HandleSimulatedInput();
        }
        else
        {
            if (helperActived)
            {
                // Starts the idle timer if it is unset.
                if (lastTimeCompletedLine < 0)
                    lastTimeCompletedLine = Time.time;

                // After delay_HelperDrawing seconds without a completed line, the helper draws the
                // shape again and the timer restarts. For example, with a delay of 5 and the last
                // line done at 10 s, the helper runs just after 15 s.
                if (0 < lastTimeCompletedLine && lastTimeCompletedLine + tutorialController.delay_HelperDrawing < Time.time)
                {
                    tutorialController.StartDrawing_Helper(shapeData);
                    lastTimeCompletedLine = Time.time;
                }
            }
            HandleUserInput();
        }

    }

    /// <summary>
    /// Builds a finger-0 gesture at the helper hand's screen position, so the hand goes through the
    /// same position checks as a real touch.
    /// </summary>
    public void UpdateSimulationHand()
    {
        var handSpritePos = tutorialController.helperHand.transform.position;
        positionSimulatedHand = handSpritePos;
        var screenPos = drawingCamera.WorldToScreenPoint(handSpritePos);
        Gesture gesture = new Gesture();
        gesture.fingerIndex = 0;
        gesture.position = screenPos;
        currentGesture = gesture;
    }

    /// <summary>
    /// Mirrors HandleUserInput, except that leaving the band never fails the drag. After a line is
    /// completed it resets without starting a new drag.
    /// </summary>
    private void HandleSimulatedInput()
    {
        dragging = true;

        var swipePosition = currentGesture.position;
        swipeLineManager.UpdateSwipe(swipePosition);

        // The return value is ignored. The call only drops the areas the hand has left and may
        // turn on dirRestriction.
        IsStillInsideLine(currentLineAreas);
        if(currentIndexLine < 0)
        {
            DetermineCurrentSide();
        }
        else
        {
            // If this line is already drawn nothing happens, but the drag stays active.
            if (!shapeData.lineDataList[currentIndexLine].alreadyDrawn)
            {
                var inputPosition = drawingCamera.ScreenToWorldPoint(swipePosition);
                // Moves the point to the corner's depth, so distances are measured in the shape's
                // plane.
                inputPosition.z = targetCorner.z;

                if(distanceToPlayClip < Vector3.Distance(inputPosition, lastPosClipPlayed))
                {
                    lastPosClipPlayed = inputPosition;
                    BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(progressClip);
                    
                }

                //Restricción de sentido
                if (dirRestriction)
                {
                    // Moving toward the target carries the reference point forward. Moving back
                    // toward the start by more than fixedToleranceDirRestriction from that point
                    // fails the drag.
                    if (Vector3.Distance(inputPosition, targetCorner) < Vector3.Distance(pointCloserToTargetCorner, targetCorner))
                    {
                        pointCloserToTargetCorner = inputPosition;
                    }
                    else if (Vector3.Distance(inputPosition, startingCorner) < Vector3.Distance(pointCloserToTargetCorner, startingCorner) && fixedToleranceDirRestriction < Vector3.Distance(pointCloserToTargetCorner, inputPosition))
                    {
                        BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(endWrongClip);
                        countFailedTries++;
                        dragging = false;
                        return;
                    }
                }


                // Coming within thickness / 2.5 of the target completes the line. For example, a
                // thickness of 0.5 gives a reach radius of 0.2.
                if (Vector3.Distance(targetCorner, inputPosition) < fixedDrawThinckness / 2.5f)
                {
                    // A true result from SetLineDone ends the drag.
                    var finished = DrawingManager.GetInstance().SetLineDone(currentIndexLine);

                    if(finished)
                    {
                        BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(fillClip);
                        dragging = false;
                    }
                    else
                    {
                        BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(endCorrectClip);
                    }
                    
                    ResetDragInput();
                }
            }
        }


    }

    /// <summary>
    /// Real-touch path, which fails the drag as soon as the finger leaves every candidate band.
    /// </summary>
    private void HandleUserInput()
    {
        // While no drag is active, the trail and candidates are cleared every frame.
        if(!dragging)
        {
            ResetDragInput();
        }

        if (dragging)
        {
            var swipePosition = currentGesture.position;
            swipeLineManager.UpdateSwipe(swipePosition);

            //Si usuario sale de los límites, se para el input
            if (!IsStillInsideLine(currentLineAreas))
            {
                countFailedTries++;
                dragging = false;
                BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(endWrongClip);
            }
            else
            {
                // While both candidates remain, the line stays undecided until the finger leaves
                // one of the bands.
                if (currentIndexLine < 0)
                {
                    DetermineCurrentSide();
                }
                else
                {
                    if (!shapeData.lineDataList[currentIndexLine].alreadyDrawn)
                    {
                        var inputPosition = drawingCamera.ScreenToWorldPoint(swipePosition);
                        // Same flattening to the corner's depth as in the simulated path.
                        inputPosition.z = targetCorner.z;

                        if (distanceToPlayClip < Vector3.Distance(inputPosition, lastPosClipPlayed))
                        {
                            lastPosClipPlayed = inputPosition;
                            BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(progressClip);

                        }

                        //Restricción de sentido
                        if (dirRestriction)
                        {
                            // Same rule for moving back as in the simulated path, with the same
                            // tolerance.
                            if (Vector3.Distance(inputPosition, targetCorner) < Vector3.Distance(pointCloserToTargetCorner, targetCorner))
                            {
                                pointCloserToTargetCorner = inputPosition;
                            }
                            else if (Vector3.Distance(inputPosition, startingCorner) < Vector3.Distance(pointCloserToTargetCorner, startingCorner) && fixedToleranceDirRestriction < Vector3.Distance(pointCloserToTargetCorner, inputPosition))
                            {
                                BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(endWrongClip);
                                
                                countFailedTries++;
                                dragging = false;
                                return;
                            }
                        }


                        // Same reach radius of thickness / 2.5 around the target corner.
                        if (Vector3.Distance(targetCorner, inputPosition) < fixedDrawThinckness / 2.5f)
                        {



                            var finished = DrawingManager.GetInstance().SetLineDone(currentIndexLine);

                            if (finished)
                            {
                                BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(fillClip);
                                dragging = false;
                            }
                            else
                            {
                                BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(endCorrectClip);
                            }
                            // Completing a line restarts the helper's idle timer.
                            lastTimeCompletedLine = Time.time;

                            ResetDragInput();
                            
                            // The drag continues from the reached corner if the finger is on a
                            // corner of another undrawn line; otherwise dragging stops.
                            HandleStartingDrag();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignored while a drag is active, so a second finger cannot restart it.
    /// </summary>
    private void OnTouchStart(Gesture gesture)
    {
        if (simulatingMode)
            return;

        if (dragging)
            return;
        
        if (inputActived)
        {
            currentGesture = gesture;
            

            // The swipe trail starts even when the touch misses a corner. The start sound plays
            // either way, but dragging only begins when a corner is hit. The corner is looked up
            // first, so the trail starts at this touch's corner.
            bool insideCorner = IsInsideAnyCorner();
            swipeLineManager.StartSwipe(currentGesture.position, shapeData.colors[0], cornerPositionAux);
            BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(startClip);
            if (insideCorner)
            {
                // A try is counted only when a corner is hit.
                countTries++;
                dragging = true;
            }
        }
    }

    /// <summary>
    /// Only the finger that started the drag can end it.
    /// </summary>
    private void OnTouchUp(Gesture gesture)
    {
        if (simulatingMode)
            return;

        if (dragging)
        {
            if (currentGesture.fingerIndex == gesture.fingerIndex)
                dragging = false;
        }
    }

    /// <summary>
    /// Replaces currentGesture with each swipe update from the tracked finger, which Update then
    /// reads.
    /// </summary>
    private void OnSwipe(Gesture gesture)
    {
        if (simulatingMode)
            return;


        if (inputActived)
        {
            if (currentGesture.fingerIndex == gesture.fingerIndex)
                currentGesture = gesture;
        }
    }

    /// <summary>
    /// Ends the trail and goes back to the undecided state, with no candidates, no corners and no
    /// direction restriction.
    /// </summary>
    private void ResetDragInput()
    {
        swipeLineManager.EndSwipe();
        currentIndexLine = -1;
        for(int i =0; i < 2; i++)
        {
            currentLineAreas[i] = null;
            targetCorner = Vector3.zero;
            startingCorner = Vector3.zero;
        }
        dirRestriction = false;
    }

    /// <summary>
    /// Counts a try even when no corner is hit. It runs after a completed line and from
    /// InitializeSimulation, and only the latter plays the start sound.
    /// </summary>
    private void HandleStartingDrag(bool playAudio = false)
    {
        countTries++;
        if (IsInsideAnyCorner())
        {
            
            swipeLineManager.StartSwipe(currentGesture.position, shapeData.colors[0], cornerPositionAux);
            if(playAudio)
            {
                BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(startClip);
            }
            dragging = true;
        }
        else
        {
            dragging = false;
        }
    }

    /// <summary>
    /// Resets the accuracy counters and turns input on.
    /// </summary>
    public void Initialize(ShapeData shapeData)
    {
        if (shapeManager == null)
            shapeManager = GetComponent<ShapeManager>();
        
        countTries = 0;
        countFailedTries = 0;
        this.shapeData = shapeData;
        inputActived = true;
        // Scales the screen-percent thickness for large screens and converts it to world units
        // through the drawing camera.
        fixedDrawThinckness = DrawingManager.GetWorldSizeFromScreenPercent(drawThinckness * DrawingManager.GetBigScreenVariation(), drawingCamera);
        widthDrawnLines = fixedDrawThinckness / 5;
        fixedToleranceDirRestriction = fixedDrawThinckness * toleranceDirRestriction / 100;

        // The idle helper runs only for shapes without a tutorial.
        if(!DrawingManager.GetInstance().HasTutorial())
        {
            helperActived = true;
            
        }
        else
        {
            helperActived = false;
        }
        
        lastTimeCompletedLine = Time.time;
    }

    /// <summary>
    /// Starts a drag at the helper hand and settles on the first candidate line at once. It reads
    /// currentLineAreas[0], so the hand must be on a corner of an undrawn line.
    /// </summary>
    public void InitializeSimulation()
    {
        simulatingMode = true;
        UpdateSimulationHand();
        HandleStartingDrag(true);

        currentIndexLine = currentLineAreas[0].indexSide;
        DetermineTargetConer(currentLineAreas[0].lineData);
        
    }

    public void FinishSimulation()
    {
        dragging = false;
        simulatingMode = false;
    }

    public void OnFinish()
    {
        inputActived = false;
        helperActived = false;

    }

    /// <summary>
    /// Settles on a line only when exactly one candidate remains. With two or with none, the line
    /// stays undecided.
    /// </summary>
    private void DetermineCurrentSide()
    {
        if (currentLineAreas[0] != null && currentLineAreas[1] == null)
        {
            currentIndexLine = currentLineAreas[0].indexSide;
            DetermineTargetConer(currentLineAreas[0].lineData);
        }
        else if (currentLineAreas[1] != null && currentLineAreas[0] == null)
        {
            currentIndexLine = currentLineAreas[1].indexSide;
            DetermineTargetConer(currentLineAreas[1].lineData);
        }
    }

    /// <summary>
    /// The corner nearer the touch becomes the start and the other the target. For example, a touch
    /// 0.1 from locatorA and 2 from locatorB makes locatorB the target.
    /// </summary>
    private void DetermineTargetConer(ShapeData.LineData currentLine)
    {
        var initialDrag = drawingCamera.ScreenToWorldPoint(currentGesture.position);
        initialDrag.z = currentLine.locatorA.position.z;

        if (Vector3.Distance(initialDrag, currentLine.locatorA.position) < Vector3.Distance(initialDrag, currentLine.locatorB.position))
        {
            targetCorner = currentLine.locatorB.position;
            startingCorner = currentLine.locatorA.position;
            CWRestriction = true;
        }
        else
        {
            targetCorner = currentLine.locatorA.position;
            startingCorner = currentLine.locatorB.position;
            CWRestriction = false;

        }
        pointCloserToTargetCorner = initialDrag;
        lastPosClipPlayed = initialDrag;
        // For example, a line of length 2 gives 2 / (10 * 0.5) = 0.4 between progress sounds.
        distanceToPlayClip = Vector3.Distance(startingCorner, targetCorner) / (10 * frequenceProgressClip);
    }

    /// <summary>
    /// Sets each candidate the finger has left to null in the passed array and returns whether any
    /// candidate still contains the finger.
    /// </summary>
    private bool IsStillInsideLine(LineArea[] lineaArea)
    {
        var inputPosition = drawingCamera.ScreenToWorldPoint(currentGesture.position);
        bool inside = false;

        for(int i = 0; i < 2; i++)
        {
            if(lineaArea[i] != null)
            {
                if (lineaArea[i].lineData.lineType == ShapeData.LineData.LineType.STRAIGHT)
                {
                    // A straight line's band holds the point when it is on the positive side of
                    // all four planes built in IsInsideCorner.
                    if (lineaArea[i].innerPlane.GetSide(inputPosition) && lineaArea[i].outerPlane.GetSide(inputPosition) && lineaArea[i].verticalInnerPlane.GetSide(inputPosition)
                       && lineaArea[i].verticalOuterPlane.GetSide(inputPosition))
                    {
                        inside = true;
                    }
                    else
                    {
                        lineaArea[i] = null;
                    }
                }
                else
                {
                    // Curved lines are tested as a ring around the shape's centre.
                    inputPosition.z = shapeData.transform.position.z;

                    var distanceFromCenterLine = Vector3.Distance(lineaArea[i].lineData.locatorA.position, shapeData.transform.position);
                    var inputDistanceFromCenterLine = Vector3.Distance(inputPosition, shapeData.transform.position);

                    // The ring's radius is locatorA's distance from the centre, and the band runs
                    // from 1 thickness inside to 1.25 outside. For example, radius 3 and thickness
                    // 0.4 accept 2.6 to 3.5.
                    var outerCurvedPlaneDistance = distanceFromCenterLine + fixedDrawThinckness * 1.25f;
                    var innerCurvedPlaneDistance = distanceFromCenterLine - fixedDrawThinckness * 1;

                    // Before a line is settled on, the planes around the straight segment between
                    // its corners are used. After that, the ring test is used.
                    if (((lineaArea[i].verticalInnerPlane.GetSide(inputPosition) && lineaArea[i].verticalOuterPlane.GetSide(inputPosition)
                       && lineaArea[i].innerPlane.GetSide(inputPosition) && lineaArea[i].outerPlane.GetSide(inputPosition)
                       && currentIndexLine < 0) || 0 <= currentIndexLine && innerCurvedPlaneDistance < inputDistanceFromCenterLine && inputDistanceFromCenterLine < outerCurvedPlaneDistance))
                    {
                        inside = true;
                    }
                    else
                    {
                        // Losing a curved candidate turns on the direction restriction.
                        dirRestriction = true;
                        lineaArea[i] = null;
                    }
                }
            }
        }
        return inside;
    }

    /// <summary>
    /// Runs IsInsideCorner on each undrawn line, which adds every touched line to currentLineAreas,
    /// and stops once both slots are full. With a single candidate the corners are set at once.
    /// </summary>
    private bool IsInsideAnyCorner()
    {
        bool isInside = false;
        for(int i = 0; i < shapeData.lineDataList.Count; i++)
        {
            var lineData = shapeData.lineDataList[i];

            if (!lineData.alreadyDrawn && IsInsideCorner(lineData, i))
            {
                isInside = true;
                if (currentLineAreas[0] != null && currentLineAreas[1] != null)
                    break;
            }
        }

        if(isInside)
        {
            if(currentLineAreas[0] == null)
                DetermineTargetConer(currentLineAreas[1].lineData);
            else if(currentLineAreas[1] == null)
                DetermineTargetConer(currentLineAreas[0].lineData);
        }

        return isInside;
    }

    /// <summary>
    /// A band is built from four planes: two parallel to the segment at plus and minus thickness,
    /// and two across it one thickness past each end.
    /// </summary>
    private bool IsInsideCorner(ShapeData.LineData lineData, int indexLine)
    {
        var cornerA = lineData.locatorA.position;
        var cornerB = lineData.locatorB.position;

        var dirVector = Vector3.Normalize(cornerB - cornerA);
        // Crossing with Vector3.forward gives a perpendicular within the XY plane, so the bands
        // assume the lines lie in that plane.
        var normalDirVector = Vector3.Cross(cornerB - cornerA, Vector3.forward);
        normalDirVector.Normalize();

        var defaultInnerPlaneNormal = normalDirVector;
        var defaultInnerPlanePoint = cornerA - normalDirVector * fixedDrawThinckness;

        var defaultOuterPlanePoint = defaultInnerPlanePoint + normalDirVector * fixedDrawThinckness *2;
        var defaultOuterPlaneNormal = -normalDirVector;

        var innerPlane = new Plane(defaultInnerPlaneNormal, defaultInnerPlanePoint);
        var outerPlane = new Plane(defaultOuterPlaneNormal, defaultOuterPlanePoint);

        var verticalInnerPlane = new Plane(dirVector, cornerA - dirVector * fixedDrawThinckness);
        var verticalOuterPlane = new Plane(-dirVector, cornerB + dirVector * fixedDrawThinckness);
        var inputPosition = drawingCamera.ScreenToWorldPoint(currentGesture.position);
        inputPosition.z = targetCorner.z;

        // A corner is hit when the touch is within thickness of either locator in XY. While
        // dirRestriction is on, no corner counts.
        if (    (!dirRestriction && Vector2.Distance(new Vector2(inputPosition.x, inputPosition.y), new Vector2(lineData.locatorA.position.x, lineData.locatorA.position.y)) < fixedDrawThinckness) ||
                (!dirRestriction && Vector2.Distance(new Vector2(inputPosition.x, inputPosition.y), new Vector2(lineData.locatorB.position.x, lineData.locatorB.position.y)) < fixedDrawThinckness))
        {
            bool startingCornerA;
            // Takes locatorA when it is in range, even if locatorB is too.
            if ( Vector3.Distance(inputPosition, lineData.locatorA.position) < fixedDrawThinckness)
            {
                cornerPositionAux = lineData.locatorA.position;
                startingCornerA = true;
            }
            else
            {
                cornerPositionAux = lineData.locatorB.position;
                startingCornerA = false;
            }

            // Fills the first free slot.
            if (currentLineAreas[0] == null)
            {
                currentLineAreas[0] = new LineArea(indexLine, innerPlane, outerPlane, verticalInnerPlane, verticalOuterPlane, lineData);
                currentLineAreas[0].startingCornerA = startingCornerA;
            }
            else
            {
                currentLineAreas[1] = new LineArea(indexLine, innerPlane, outerPlane, verticalInnerPlane, verticalOuterPlane, lineData);
                currentLineAreas[1].startingCornerA = startingCornerA;
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool CheckLineFinished()
    {
        return false;
    }

    public float GetAccuracy()
    {
        // Percentage of started drags that did not fail; for example 10 tries with 3 failures
        // gives 70. Tries are counted where a drag starts (a touch on a corner, and
        // HandleStartingDrag), failures in both input paths.
        return (countTries - countFailedTries) * 100.0f / countTries;
    }

    /// <summary>
    /// One candidate line: the planes of its band, its index in lineDataList and its data.
    /// </summary>
    public class LineArea
    {
        public Plane innerPlane;
        public Plane outerPlane;
        public Plane verticalInnerPlane;
        public Plane verticalOuterPlane;
        public int indexSide;
        public ShapeData.LineData lineData;
        /// <summary>
        /// IsInsideCorner sets it to whether the touch hit locatorA.
        /// </summary>
        public bool startingCornerA = true;

        public LineArea(int indexSide, Plane innerPlane, Plane outerPlane, Plane verticalInnerPlane, Plane verticalOuterPlane, ShapeData.LineData lineData)
        {
            this.indexSide = indexSide;
            this.innerPlane = innerPlane;
            this.outerPlane = outerPlane;
            this.verticalInnerPlane = verticalInnerPlane;
            this.verticalOuterPlane = verticalOuterPlane;
            this.lineData = lineData;
        }
    }
}
