/*
 * Runs the connect-the-dots drawing flow for a ShapesObjectData, then its customize step.
 * DrawObject starts DrawObjectCo, which logs analytics, turns on the drawing camera, parks the
 * object far away and takes its must-draw shapes in list order. For each shape, GoNextPhase hides
 * it, frames the camera on it and lays dots along its lines. Update plays the dot animations one
 * after another and eases the camera between shapes. Input code reports each finished line through
 * SetLineDone, and FinishPhase moves to the next shape or into customize mode. FinishCustomazing
 * or OnForceFinishDrawingMode put the object back, hide the canvases and turn the camera off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrawingManager : MonoBehaviour
{

    public delegate void OnFinishDelegate();
    /// <summary>
    /// Set in Awake, so GetInstance returns the DrawingManager that woke last, or null before any
    /// Awake has run.
    /// </summary>
    private static DrawingManager instance;
    [Header("Preconfig (Do not touch)")]
    public Camera drawingCamera;
    public Camera mainCamera;
    /// <summary>
    /// Position in drawShapeDataList of the shape being drawn. DrawObjectCo resets it to 0 and
    /// FinishPhase increments it.
    /// </summary>
    public int index;
    public ShapesObjectData shapesObjectData;
    /// <summary>
    /// Shapes returned by GetMustDrawShapes. They are drawn strictly in list order, one phase each.
    /// </summary>
    List<ShapeData> drawShapeDataList;
    public ShapeData currentShapeData;
    public GameObject dotPrefab;
    /// <summary>
    /// The objects in this list are destroyed and the list cleared each time SetupDots rebuilds the
    /// dots.
    /// </summary>
    List<GameObject> drawnLinesList;
    /// <summary>
    /// Every dot of the current shape, line after line in lineDataList order. It is destroyed and
    /// rebuilt for each phase.
    /// </summary>
    public List<DrawingDot> dotsList;
    public List<DrawingDot>[] dotsLineList;
    /// <summary>
    /// Index in dotsList of the next dot whose animation Update plays. It wraps in both directions
    /// and SetupDots resets it to 0.
    /// </summary>
    int indexLastDotAnimationPlayed;
    DrawingInputController drawingInputController;
    CustomizeInputController customizeInputController;
    TutorialController tutorialController;

    //Finish button references
    public Animator finishDrawingButtonAnimator;
    public Animator finishCustomizationButtonAnimator;

    [Header("Debug")]
    public bool showGizmos;

    [Header("Camera")]
    public float distanceObject = 1;
    public float cameraTransitionSpeed = 3;
    /// <summary>
    /// Framing the camera had before SetCamera moved it. GoNextPhase snaps back to it for every
    /// shape after the first, so Update can lerp from there to the target.
    /// </summary>
    Vector3 initialCameraPos = Vector3.zero;
    float initialCameraSize = 1;
    Vector3 targetCameraPos = Vector3.zero;
    float targetCameraSize = 1;
    bool cameraTransitioning;
    /// <summary>
    /// Update stops the camera transition once it is closer than a fortieth of this value to the
    /// target.
    /// </summary>
    float distanceToTarget = 1;

    [Header("Designer")]
    public float delayStartDrawing = 0.5f;
    public float marginPercent = 20;
    /// <summary>
    /// Computed once in Awake as marginPercent / bigScreenVariation, so later changes to
    /// marginPercent do nothing. For example, 20 on a 1536-pixel-high screen (variation 0.5)
    /// becomes 40.
    /// </summary>
    float fixedMarginPercent = 20;
    public float screenPercentBetweenDots = 8;
    public float screenPercentDotSize = 3;
    /// <summary>
    /// World-space dot size, computed in DrawDots from screenPercentDotSize and passed to each dot
    /// through SetDotSizes.
    /// </summary>
    float fixedSizeDot = 1;
    public float smallDotScale = 0.6f;
    public float bigDotScale = 1;
    public float cornerDotScale = 1.3f;
    public Color faceOutEffectColor = new Color(0.6f, 0.6f, 0.6f);
    public float speedFaceOut = 3;
    /// <summary>
    /// A value of -1 means no dot has been animated yet, so the next Update plays one at once. Both
    /// drawing exits reset it to -1.
    /// </summary>
    float startTimeAnimationDot = -1;
    public float delayAnimationDot = 0.025f;
    /// <summary>
    /// Scale factor from GetBigScreenVariation. It divides the margin, multiplies the dot spacing
    /// and enlarges the dot size.
    /// </summary>
    float bigScreenVariation = 1;
    /// <summary>
    /// World distance wanted between neighbouring dots. DrawDots sets it from the current camera
    /// framing.
    /// </summary>
    float fixedDistanceBetweenDots;
    public bool helperActived = true;

    /// <summary>
    /// Called near the end of FinishCustomazing, only if something has subscribed.
    /// </summary>
    public OnFinishDelegate OnFinish;
    public bool isDrawing;
    public bool isCustomizingMode;

    public LineCompletedFX fx01;
    public LineCompletedFX fx02;

    


    [Header("UI related")]
    public GameObject drawingCanvas;
    public GameObject customizingCanvas;
    public GameObject topCanvas;

    public GameObject tutorialCanvas;

    public Animator buttonExitAnimator;

    [HideInInspector]
    public string lastObjectName = string.Empty;

    /// <summary>
    /// Where the object stood before DrawObjectCo moved it to Vector3.up*1000. It is restored when
    /// drawing is cancelled or customizing finishes.
    /// </summary>
    Vector3 initialPos;

    public bool drawingTutorialActivated;
    public bool customizingTutorialActivated;

    [Header("Artie overlay")]
    public GameObject artieOverlayPanel;

    /// <summary>
    /// Set true 0.1 seconds after drawing starts and cleared in FinishCustomazing.
    /// </summary>
    public bool drawingModeActive = false;

    /// <summary>
    /// Set while the exit button's pressed animation plays, so OnClickExitDrawButton ignores
    /// further presses until the delayed cancel runs.
    /// </summary>
    bool waitinDrawingButtonAnimation;
    /// <summary>
    /// Same guard for the finish-customizing button during its 0.4-second delay.
    /// </summary>
    bool waitingCustomizingAnimation;

    public static DrawingManager GetInstance()
    {
        return instance;
    }

	/// <summary>
	/// drawingCamera and customizingCanvas must be assigned in the inspector, because both are used
	/// here before anything else.
	/// </summary>
	void Awake () {
        instance = this;


        //Disable drawing
        DisableDrawingMode();

        //Initialize data
        drawShapeDataList = new List<ShapeData>();
        dotsList = new List<DrawingDot>();
        drawnLinesList = new List<GameObject>();

        //Ipad resolutions: 768x1024 1536x2048

        //Compensate iPad resolutions
        bigScreenVariation = GetBigScreenVariation();
        // Dividing by a variation below 1 widens the margin. On taller screens this frames shapes
        // smaller on screen.
        fixedMarginPercent = marginPercent / bigScreenVariation;

        drawingInputController = GetComponent<DrawingInputController>();
        customizeInputController = GetComponent<CustomizeInputController>();

        tutorialController = GetComponent<TutorialController>();


        customizingCanvas.SetActive(false);
    }

    void Start()
    {

    }

	void Update () {

        // While drawing, dots animate in sequence and the camera eases toward its target. The
        // customize branch runs only when isDrawing is false.
        if(isDrawing)
        {
            //Do the first animated dot from that each point is being scalled some time after it from last to first (converted to int by default)
            if (startTimeAnimationDot < 0 || delayAnimationDot * dotsList.Count / 7.5f < Time.time - startTimeAnimationDot)
            {
                // Guards the index into dotsList, which is empty before the first shape is set up.
                if(0<dotsList.Count)
                {
                    startTimeAnimationDot = Time.time;
                    dotsList[indexLastDotAnimationPlayed].PlayAnim();

                    //Check scale to exit shapes flipped
                    if(currentShapeData.transform.localScale.x * currentShapeData.transform.localScale.y*
                        currentShapeData.transform.parent.localScale.x * currentShapeData.transform.parent.localScale.y<0)
                    {
                        indexLastDotAnimationPlayed--;
                        if (indexLastDotAnimationPlayed < 0)
                        {
                            indexLastDotAnimationPlayed = dotsList.Count-1;
                        }
                    }
                    else
                    {
                        indexLastDotAnimationPlayed++;
                        if (dotsList.Count <= indexLastDotAnimationPlayed)
                        {
                            indexLastDotAnimationPlayed = 0;
                        }
                    }
                }
            }


            //Update camera movement
            if (cameraTransitioning)
            {
                // Each frame closes a fraction deltaTime*speed of the remaining gap, which gives
                // an ease-out. At 60 fps with speed 3, that is 5% of the gap per frame.
                drawingCamera.transform.position = Vector3.Lerp(drawingCamera.transform.position, targetCameraPos, Time.deltaTime * cameraTransitionSpeed);
                drawingCamera.orthographicSize = Mathf.Lerp(drawingCamera.orthographicSize, targetCameraSize, Time.deltaTime * cameraTransitionSpeed);

                //Stop transitioning because is tiny change
                if (Vector3.Distance(drawingCamera.transform.position, targetCameraPos) < distanceToTarget / 40 && Mathf.Abs(drawingCamera.orthographicSize - targetCameraSize) < 0.1f)
                {
                    cameraTransitioning = false;
                }
            }
        }
        else if(isCustomizingMode)
        {
            UpdateCustomizeMode();
        }

        
        // Runs every frame and keeps the customizing canvas hidden whenever neither mode is
        // active.
        if (!isDrawing && !isCustomizingMode)
        {
            customizingCanvas.SetActive(false);
        }
    }

    public void DrawObject (ShapesObjectData shapesObjectData, CutSceneFarmHelper csfh = null)
    {
        // Starting the coroutine on this component lets callers that cannot yield start a drawing.
        StartCoroutine(DrawObjectCo(shapesObjectData,csfh));
    }

    public IEnumerator DrawObjectCo(ShapesObjectData shapesObjectData, CutSceneFarmHelper csfh = null)
    {
        //Analytics
        if (!PlayerPrefsManager.HasKey("FirstStartDrawingObject_" + shapesObjectData.name))
        {
            PlayerPrefsManager.SetBoolean("FirstStartDrawingObject_" + shapesObjectData.name, true);

            DateTime firstDateLog = PlayerPrefsManager.GetDate("FirstTimeLog");
            var currentTime = DateTime.Now;
            TimeSpan timeSpan = currentTime.Subtract(firstDateLog);
            UnityAnalyticsManager.SendEvent(gameObject, UnityAnalytics.ID.First_Start_Drawing_Object.ToString(),
                new Dictionary<string, object>
                            {
                                { "Object Name", shapesObjectData.name },
                                {"Days From First Start",(float) timeSpan.TotalDays },
                                {"Hours From First Start", (float)timeSpan.TotalHours },
                                {"Minutes From First Start",(float) timeSpan.TotalMinutes }
                            });
        }

        UnityAnalyticsManager.SendEvent(gameObject, UnityAnalytics.ID.Start_Drawing_Object.ToString(),
                new Dictionary<string, object>
                            {
                                {"Object Name", shapesObjectData.name }
                            });

        // Clears any pending exit-button press left over from an earlier session.
        waitinDrawingButtonAnimation = false;

        EnableDrawingMode();
        artieOverlayPanel.SetActive(true);

        if (csfh != null)
        {
            csfh.ResetForRedraw();
        }

        // isDrawing is set before the 0.1-second wait and drawingModeActive after it.
        isDrawing = true;
        yield return new WaitForSeconds(0.1f);
        drawingModeActive = true;
         


        cameraTransitioning = false;
        this.shapesObjectData = shapesObjectData;
		lastObjectName = shapesObjectData.name;
        shapesObjectData.ResetColorPatterns();

        // The original spot is kept in initialPos, and the object is parked 1000 units up while it
        // is drawn.
        initialPos = this.shapesObjectData.transform.position;
        this.shapesObjectData.transform.position = Vector3.up*1000;


        index = 0;
        // GoNextPhase reads element [index] straight away, so this list must hold at least one
        // shape.
        drawShapeDataList = shapesObjectData.GetMustDrawShapes();
        shapesObjectData.OnBeginDrawMode();
        GoNextPhase();

        
        customizingCanvas.SetActive(false);


        if (drawingTutorialActivated)
        {

            // The butterfly tutorial draws the first shape as a simulation, with the drawing
            // canvas hidden. Every other case shows the canvas at once.
            if (!HasTutorial())
            {
                drawingCanvas.SetActive(true);
            }
            else
            {
                tutorialController.StartDrawing_Simulated(shapesObjectData,currentShapeData);
                drawingInputController.InitializeSimulation();

                drawingCanvas.SetActive(false);
            }
        }
        else
        {
            drawingCanvas.SetActive(true);
        }
    }

    public bool HasTutorial()
    {
        Debug.LogWarning("Change to butterfly");
        // True only for the object named "Butterfly shapes", with both tutorial flags on and the
        // tutorialButterflyDone preference not yet set. The warning is logged on every call.
        if (shapesObjectData.gameObject.name.CompareTo("Butterfly shapes")==0 && drawingTutorialActivated &&customizingTutorialActivated && !PlayerPrefsManager.GetBoolean("tutorialButterflyDone"))
        {
            return true;
        }

        return false;
    }


    private void EnableDrawingMode()
    {
        // Disabling both the Camera component and its GameObject keeps the two states in step.
        drawingCamera.GetComponent<Camera>().enabled = true;
        drawingCamera.gameObject.SetActive(true);
    }

    private void DisableDrawingMode()
    {
        drawingCamera.GetComponent<Camera>().enabled = false;
        drawingCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// The order matters. SetCamera needs currentShapeData, and SetupDots measures dot spacing
    /// through the camera, so it must run after SetCamera has set the target size. The camera is
    /// snapped back afterwards so that Update animates the move.
    /// </summary>
    void GoNextPhase()
    {
        //Make the drawing pivot of first valid shape

        currentShapeData = drawShapeDataList[index];

        SetupShape();
        SetCamera();
        SetupDots();

        // The input controller is handed the new shape each phase, after its dots exist.
        drawingInputController.Initialize(currentShapeData);

        // For later shapes, the dots are placed using the target framing and the view then returns
        // to the previous framing. cameraTransitioning, set in SetCamera, lets Update lerp between
        // the two.
        if (0 < index)
        {
            drawingCamera.transform.position = initialCameraPos;
            drawingCamera.orthographicSize = initialCameraSize;
        }


    }

    /// <summary>
    /// Called from SetLineDone once the shape reports that all its lines are done.
    /// </summary>
    public void FinishPhase()
    {
        currentShapeData.OnFinishDraw();
        // Shows the shape again after SetupShape hid it while its dots were on screen.
        drawShapeDataList[index].gameObject.SetActive(true);

        index++;
        // The fade-out runs on the shape just finished only when another shape follows. After the
        // last shape the flow goes into customize mode instead.
        if (index < drawShapeDataList.Count)
        {
            //Add Faceout of finished shape
            drawShapeDataList[index-1].StartFaceOutEffect(faceOutEffectColor, speedFaceOut);
            
            GoNextPhase();
        }
        else
        {
            OnFinishDrawing();
        }
    }

    /// <summary>
    /// The drawing camera stays enabled here because customize mode reuses it.
    /// </summary>
    void OnFinishDrawing()
    {
        // isDrawing is cleared before StartCustomizeMode, so Update switches to the customizing
        // branch.
        isDrawing = false;
        startTimeAnimationDot = -1;

        shapesObjectData.OnFinishDrawMode();

        drawingInputController.OnFinish();

        DeactivateDots();

        drawingCanvas.SetActive(false);

        fx01.gameObject.SetActive(false);
        fx02.gameObject.SetActive(false);

        BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(DrawingInputController.instance.completeDrawingComplete, 1);

        StartCustomizeMode();
        // The marker is optional. Without it, ArtieMotorController is left where it is.
        if (shapesObjectData.artieMarkerFinishedDrawing != null)
            ArtieMotorController.instance.transform.position = shapesObjectData.artieMarkerFinishedDrawing.position;
    }

    public void OnClickExitDrawButton()
    {
        // Ignored while the player is dragging, outside drawing, and while an exit press is pending.
        if (!drawingInputController.dragging && isDrawing && !waitinDrawingButtonAnimation)
        {
            StartCoroutine(OnForceFinishDrawingModeDelayed());
        }
    }

    /// <summary>
    /// The flag is raised before the 0.3-second wait, so presses during the pressed animation start
    /// no second cancel.
    /// </summary>
    IEnumerator OnForceFinishDrawingModeDelayed()
    {
        waitinDrawingButtonAnimation = true;

        finishDrawingButtonAnimator.Play("Pressed");

        yield return new WaitForSeconds(0.3f);

        waitinDrawingButtonAnimation = false;

        OnForceFinishDrawingMode();
    }

    /// <summary>
    /// Cancels the session midway and undoes what DrawObjectCo changed: dots, effects, canvases,
    /// camera, object position and the state of related controllers.
    /// </summary>
    public void OnForceFinishDrawingMode()
    {
        isDrawing = false;
        shapesObjectData.waitingToDraw = false;
        startTimeAnimationDot = -1;

        shapesObjectData.OnForceFinishDrawMode();

        drawingInputController.OnFinish();

        DeactivateDots();

        fx01.gameObject.SetActive(false);
        fx02.gameObject.SetActive(false);

        // Marks the tap animation as ended and not playing, so the object can react to taps again.
        if (shapesObjectData.GetComponent<EnvironmentItemController>()!=null)
        {
            shapesObjectData.GetComponent<EnvironmentItemController>().tapAnimationEnded = true;
            shapesObjectData.GetComponent<EnvironmentItemController>().tapAnimationPlaying = false;
        }


        DisableDrawingMode();

        drawingCanvas.SetActive(false);
        customizingCanvas.SetActive(false);
        artieOverlayPanel.SetActive(false);

        shapesObjectData.transform.position = initialPos;
        shapesObjectData.gameObject.GetComponent<EnvironmentItemController>().canTap = true;

        if (shapesObjectData.artieMarkerFinishedDrawing != null)
            ArtieMotorController.instance.transform.position = shapesObjectData.artieMarkerFinishedDrawing.position;

        // The AI is turned back on only when the object was already drawn in an earlier session.
        if (shapesObjectData.GetComponent<EnvironmentItemController>().AIDriven && shapesObjectData.alreadyDrawn)
        {
            shapesObjectData.GetComponent<EnvironmentItemController>().AIController.SetAIActive(true);

        }

        if (shapesObjectData.GetComponent<EnvironmentItemController>() != null)
            shapesObjectData.GetComponent<EnvironmentItemController>().isDrawing = false;

        if (shapesObjectData.upc != null)
            shapesObjectData.upc.drawing = false;

        var artieController = shapesObjectData.GetComponent<ArtieImageController>();
        if (artieController != null)
            artieController.enabled = true;

        var carController = shapesObjectData.GetComponent<CarImageController>();
        if (carController != null)
            carController.enabled = true;

        // The dog and the butterfly are reactivated only for objects drawn before.
        if (shapesObjectData.alreadyDrawn)
        {
            if (shapesObjectData.GetComponent<DogEventHelper>() != null)
            {
                DogController.instance.canUpdate = true;
            }

            if (ButterFlyController.instance != null)
            {
                ButterFlyController.instance.ReactivateFromCancelDraw();
            }
        }

        if(shapesObjectData.shapeID == 401 && shapesObjectData.alreadyDrawn)
        {
            shapesObjectData.animator.Play("idle");
        }

        // Brings the cutscene bars back if the object records that they were showing.
        if(shapesObjectData.barsWereActive)
        {
            CutSceneController.instance.ToggleBars(true);
                
        }

        // Lifts the movement restriction on ArtieMotorController at the end of the cancel.
        ArtieMotorController.instance.SetRestrictedMovementState(false);

    }




    void SetupShape()
    {
        // Hides the shape itself while its dots are on screen. FinishPhase reactivates it.
        drawShapeDataList[index].gameObject.SetActive(false);
    }

    void SetCamera()
    {
        //Set camera past calculatedShape
        if (index == 0)
        {
            drawingCamera.orthographicSize = 5;
        }

        initialCameraPos = drawingCamera.transform.position;
        // The camera is moved straight to the target first, because the worldSize measurement
        // below is taken relative to it.
        targetCameraPos = currentShapeData.GetCentroidWorld() - distanceObject * Vector3.forward;
        drawingCamera.transform.position = targetCameraPos;

        // Offset from the camera to the screen point at the margin fraction. For an orthographic
        // camera this is (p - 0.5) of the visible width and height, so with an effective margin of
        // 20 both components are -0.3 of the view and come out negative.
        Vector3 worldSize = drawingCamera.ScreenToWorldPoint(new Vector3(drawingCamera.pixelWidth * fixedMarginPercent / 100, drawingCamera.pixelHeight * fixedMarginPercent / 100, drawingCamera.transform.position.z + distanceObject)) - drawingCamera.transform.position;
        initialCameraSize = drawingCamera.orthographicSize;
        // Set the size depending the biggest axis of the screen and the shape relatively
        float size;
        float reference;
        // Compares the shape's aspect with the aspect of the margin box. A shape that is
        // relatively taller is fitted by height, otherwise by width.
        if (Mathf.Abs(currentShapeData.GetSizeShape().x / currentShapeData.GetSizeShape().y) < Mathf.Abs(worldSize.x / worldSize.y))
        {
            size = currentShapeData.GetSizeShape().y;
            reference = worldSize.y;
        }
        else
        {
            size = currentShapeData.GetSizeShape().x;
            reference = worldSize.x;
        }
        // The result is size × shape / (2 × reference), and reference is proportional to the
        // current size. With margin 20, a shape 3 units high gets |3 / 1.2| = 2.5, so the view is
        // 5 units high and the shape fills the central 60%.
        targetCameraSize = drawingCamera.orthographicSize / (reference / size) / 2;
        // Flips the sign when the value is negative, which happens whenever the margin is under
        // 50% and worldSize is negative.
        if (Mathf.Abs(targetCameraSize) != targetCameraSize)
        {
            targetCameraSize *= -1; ;
        }
        drawingCamera.orthographicSize = targetCameraSize;





        // Only later shapes animate. The first one is shown directly at its target framing.
        if (0 < index)
        {
            cameraTransitioning = true;
        }

        // The length of the transition, from the previous framing that GoNextPhase restores.
        distanceToTarget = Vector3.Distance(initialCameraPos, targetCameraPos);

    }

    void SetupDots()
    {
        //Each shape has different lines
        currentShapeData.InitializeLines();
        // The drawn-line objects are rebuilt every phase, using the input controller's stroke
        // thickness.
        currentShapeData.InitializeDrawnLine(drawingInputController.fixedDrawThinckness);


        //Initialize lists and destroy previous references
        if (dotsList == null)
        {
            dotsList = new List<DrawingDot>();
        }
        else
        {
            // Dots of the previous shape are destroyed, not reused.
            for (int i = 0; i < dotsList.Count; i++)
            {
                Destroy(dotsList[i].gameObject);
            }
            dotsList.Clear();

            for (int i = 0; i < drawnLinesList.Count; i++)
            {
                Destroy(drawnLinesList[i].gameObject);
            }
            drawnLinesList.Clear();
        }
        //It seems to be another way to assign the dots to each line but is a new object
        dotsLineList = new List<DrawingDot>[currentShapeData.lineDataList.Count];
        for (int i = 0; i < dotsLineList.Length; i++)
        {
            dotsLineList[i] = new List<DrawingDot>();
        }
        indexLastDotAnimationPlayed = 0;
        DrawDots();
    

    }

    /// <summary>
    /// Lays out the dots for every line of the current shape. It must run while the camera holds
    /// the target framing, because the sizes are measured through it.
    /// </summary>
    void DrawDots()
    {
        int lastCount = 0;

        // With the default spacing of 8% and a variation of 0.5, spacing is 4% of screen height.
        // On an orthographic size of 5 that is 0.4 world units.
        fixedDistanceBetweenDots = GetWorldSizeFromScreenPercent(screenPercentBetweenDots*bigScreenVariation, drawingCamera);

        // The divisor is (1 + variation) / 2. A variation of 0.5 divides by 0.75, making dots 1.33
        // times larger in world units.
        fixedSizeDot = GetWorldSizeFromScreenPercent(screenPercentDotSize, drawingCamera) / (bigScreenVariation + (1 - bigScreenVariation) / 2);

        for (int m = 0; m < currentShapeData.lineDataList.Count; m++)
        {
            ShapeData.LineData lineData = currentShapeData.lineDataList[m];
            DrawDotsLine(lineData,lastCount,m);
            // lastCount is the start index in dotsList of the next line's dots.
            lastCount = dotsList.Count;
        }

    }

    /// <summary>
    /// lastCountDots equals dotsList.Count before this call, so dotsList[lastCountDots + i] is
    /// always the dot just added.
    /// </summary>
    void DrawDotsLine(ShapeData.LineData lineData,int lastCountDots,int indexLine)
    {
        int totalDots;


        //Calculate number of points based on line type
        if (lineData.lineType == ShapeData.LineData.LineType.STRAIGHT)
        {
            // Straight lines get floor(distance / spacing) dots, plus one when the remainder is
            // more than half a spacing. Distance 2.9 with spacing 0.8 gives 3 with remainder 0.5,
            // which is over 0.4, so 4 dots. A line shorter than half a spacing gets none.
            totalDots = (int)(lineData.distance / fixedDistanceBetweenDots);
            if (fixedDistanceBetweenDots / 2 < lineData.distance - fixedDistanceBetweenDots * totalDots)
            {
                totalDots++;
            }
        }
        else
        {
            //If we use the circunference to calculate the points we need to make a safety margin because the approximation is not really good
            float safetyMarginPercent = 0.8f;
            // Curved lines take 80% of that count. Distance 4 with spacing 0.8 gives 4 dots. The
            // extra-dot check then compares 0.5 with the remainder 0, so it stays at 4.
            totalDots = (int)((lineData.distance / fixedDistanceBetweenDots) * safetyMarginPercent);
            if (fixedDistanceBetweenDots / safetyMarginPercent / 2 < lineData.distance - fixedDistanceBetweenDots / safetyMarginPercent * totalDots)
            {
                totalDots++;
            }
        }

        // Dots are spaced evenly, starting at locatorA. Since i stops at totalDots - 1, the last
        // dot sits one step short of the line's end.
        float distanceBetweenPoints = lineData.distance / totalDots;


        for (int i = 0; i < totalDots; i++)
        {
            dotsList.Add(Instantiate(dotPrefab).GetComponent<DrawingDot>());

            // dotsLineList[indexLine] holds the same DrawingDot instances as dotsList, grouped per
            // line in lineDataList order. Both are rebuilt together in SetupDots.
            dotsLineList[indexLine].Add(dotsList[dotsList.Count - 1]);

            dotsList[lastCountDots + i].transform.parent = this.transform;

            switch (lineData.lineType)
            {
                case ShapeData.LineData.LineType.STRAIGHT:
                    // The -0.1 z offset puts dots on the camera side of the shape. SetCamera
                    // places the camera at -distanceObject along forward.
                    dotsList[lastCountDots + i].transform.position = lineData.locatorA.position + lineData.direction * i * distanceBetweenPoints + Vector3.forward * -0.1f;
                    break;

                case ShapeData.LineData.LineType.QUATER_CIRCLE:
                    
                    // The arc is centred on the shape's transform position, with its radius taken
                    // from locatorA. The start angle comes from the chord direction.
                    Vector3 dir = (lineData.locatorB.position - lineData.locatorA.position).normalized;
                    float angle = Vector3.Angle(Vector3.up, dir);
                    if (dir.x < 0)
                    {
                        angle = Vector3.Angle(Vector3.down, dir) + 90 + 45;
                    }
                    else
                    {
                        angle = Vector3.Angle(Vector3.up, dir) - 45;
                    }


                    // Each dot turns 90/totalDots degrees further around the arc. For a chord
                    // pointing right, the angle is 45, so the first dot sits up-left of the centre
                    // at 135 degrees and the dots run clockwise toward locatorB.
                    float angleInterval = 90f / totalDots*i;


                    float radius = Vector3.Distance(lineData.locatorA.position, currentShapeData.transform.position);
                    Quaternion rotation = Quaternion.Euler(0, 0, 90 - angle - angleInterval);
                    Vector3 arcOffset = rotation * Vector3.up * radius;



                    dotsList[lastCountDots + i].transform.position = currentShapeData.transform.position + arcOffset + Vector3.forward * -0.1f ;

                    break;
            }
            dotsList[lastCountDots + i].SetDotSizes(smallDotScale, bigDotScale, cornerDotScale, fixedSizeDot);

            //Initialize dot depending if is a corner or not
            if (i == 0)
            {
                dotsList[lastCountDots + i].Initialize(DrawingDot.VisualType.CORNER, currentShapeData.colors[0], fixedDistanceBetweenDots);
            }
            else
            {
                if ((lastCountDots + i) % 2 != 0)
                {
                    dotsList[lastCountDots + i].Initialize(DrawingDot.VisualType.BIG, currentShapeData.colors[0], fixedDistanceBetweenDots);
                }
                else
                {
                    dotsList[lastCountDots + i].Initialize(DrawingDot.VisualType.SMALL, currentShapeData.colors[0], fixedDistanceBetweenDots);
                }
            }
        }
    }

    void DeactivateDots()
    {
        // Dots are only hidden here. SetupDots destroys them on the next phase.
        for (int i = 0; i < dotsList.Count; i++)
        {
            dotsList[i].gameObject.SetActive(false);
        }
    }

    public void DeactivateLineDots(int indexLine)
    {
        // Starts at 1, so the corner dot of the finished line stays visible.
        for (int i = 1; i < dotsLineList[indexLine].Count; i++)
        {
            dotsLineList[indexLine][i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when this line completed the shape. In that case FinishPhase has already run,
    /// so the next shape's dots, or customize mode, are in place when the call returns.
    /// </summary>
    public bool SetLineDone(int indexLine)
    {
        DeactivateLineDots(indexLine);
        currentShapeData.lineDataList[indexLine].alreadyDrawn = true;
        currentShapeData.drawnLines[indexLine].Activate();

        fx01.gameObject.SetActive(true);
        fx01.transform.position = currentShapeData.lineDataList[indexLine].locatorA.position;
        // The effect size follows the current orthographic size, so the bursts keep the same
        // screen size whatever the zoom.
        fx01.Play(drawingCamera.orthographicSize / 1.5f);

        fx02.gameObject.SetActive(true);
        fx02.transform.position = currentShapeData.lineDataList[indexLine].locatorB.position;
        fx02.Play(drawingCamera.orthographicSize / 1.5f);

        // The effects are hidden again straight away when the shape is complete.
        if (currentShapeData.AddLineDone())
        {
            fx01.gameObject.SetActive(false);
            fx02.gameObject.SetActive(false);

            if (drawingTutorialActivated)
            {
                if (currentShapeData == shapesObjectData.shapeList[0])
                {
                    //If butterfly
                    tutorialController.FinishDrawing_TutorialPart3();
                }
            }

            FinishPhase();
            return true;
        }

        if (drawingTutorialActivated)
        {
            if(currentShapeData == shapesObjectData.shapeList[0])
            {
                //If butterfly
                if (shapesObjectData.gameObject.name.CompareTo("Butterfly shapes") == 0 && !PlayerPrefsManager.GetBoolean("tutorialButterflyDone"))
                {
                    if(indexLine == 0)
                    {
                        drawingInputController.FinishSimulation();
                        tutorialController.FinishDrawing_Simulated();

                        StartCoroutine(tutorialController.StartDrawing_TutorialPart2Timer());
                    }
                    else
                    {
                        if (tutorialController.currentState == TutorialController.State.Drawing_TutorialPart2)
                        {
                            tutorialController.FinishDrawing_TutorialPart2();
                            tutorialController.StartDrawing_TutorialPart3();
                        }
                        else if(tutorialController.currentState == TutorialController.State.Drawing_TutorialPart3 || tutorialController.currentState == TutorialController.State.Drawing_Helper)
                        {
                            tutorialController.FinishDrawing_TutorialPart3();
                            tutorialController.StartDrawing_TutorialPart3();
                        }
                    }
                }
            }
        }

        if(helperActived)
        {
            // The helper step runs only for objects other than the butterfly, while the butterfly
            // tutorial is still not done.
            if (shapesObjectData.gameObject.name.CompareTo("Butterfly shapes") != 0 && !PlayerPrefsManager.GetBoolean("tutorialButterflyDone"))
            {
                tutorialController.FinishDrawing_Helper();
            }
        }
        

        return false;
    }


    public void StartCustomizeMode()
    {
        isCustomizingMode = true;

        // The camera is framed before the branch, so animated objects are already in view while
        // "short" plays.
        SetupCameraCustomizeMode();

        if (!shapesObjectData.hasAnimation)
        {
            SetupCustomizeMode();
        }
        else
        {
            shapesObjectData.GetComponent<Animator>().enabled = true;
            shapesObjectData.GetComponent<Animator>().Play("short");
            // Animated objects wait 0.8 seconds before customizing starts.
            StartCoroutine(SetupCustomizeModeTimer());
        }
    }
    private IEnumerator SetupCustomizeModeTimer()
    {
        yield return new WaitForSeconds(0.8f);

        OnFinishSetupCustomizeModeTimer();
    }
    private void OnFinishSetupCustomizeModeTimer()
    {
        SetupCustomizeMode();
    }


    public void OnFinishAnimation()
    {
    }


    //This has to be separated as it's called async
    void SetupCustomizeMode()
    {
        //Activate Customize Logic
        customizeInputController.StartCustomizing();

        // Only the butterfly tutorial gets special handling. A simulation is started if one isn't
        // running, and the customizing canvas appears only when the tutorial is off and no
        // simulation is active.
        if (shapesObjectData.gameObject.name.CompareTo("Butterfly shapes") == 0 && !PlayerPrefsManager.GetBoolean("tutorialButterflyDone"))
        {
            if (customizingTutorialActivated)
            {
                if (!customizeInputController.simulatingMode)
                {
                    tutorialController.StartCustomizing_Simulated(shapesObjectData);
                    customizeInputController.InitializeSimulation();
                }
            }

            if (!customizingTutorialActivated && !tutorialController.IsSimulationActivated())
            {
                drawingCanvas.SetActive(false);
                customizingCanvas.SetActive(true);
            }
        }
        else
        {
            drawingCanvas.SetActive(false);
            customizingCanvas.SetActive(true);
        }
    }



    //Also needed because this function can be overrided to do some changes per object
    public void UpdateCustomizeMode()
    {

    }

    /// <summary>
    /// Lets other code show the customizing canvas directly.
    /// </summary>
    public void CheckCustomizingCanvas()
    {
        customizingCanvas.SetActive(true);
    }

    public void OnClickFinishCustomizing()
    {
        if(!waitingCustomizingAnimation)
        {
            // The flag is raised before the delay, so repeated presses start only one
            // FinishCustomazing.
            waitingCustomizingAnimation = true;

            finishCustomizationButtonAnimator.Play("Pressed");

            StartCoroutine(FinishCustomizingDelayed());
        }
    }

    IEnumerator FinishCustomizingDelayed()
    {
        yield return new WaitForSeconds(0.4f);

        waitingCustomizingAnimation = false;

        FinishCustomazing();

    }

    /// <summary>
    /// Ends a completed session: sends analytics, restores the object, turns the camera off,
    /// notifies OnFinish, plays the object's end animation and may close the zoom zone.
    /// </summary>
    public void FinishCustomazing()
    {
        shapesObjectData.transform.position = initialPos;

        // The recurring event sends the palette as its ColorPalettes name, while the first-finish
        // event below sends the raw index.
        UnityAnalyticsManager.SendEvent(gameObject, UnityAnalytics.ID.Finish_Drawing_Object.ToString(),
                new Dictionary<string, object>
                            {
                                { "Object Name", shapesObjectData.name },
                                { "Accuracy draw", drawingInputController.GetAccuracy()},
                                { "Count Swipes Color", customizeInputController.countChangeColors},
                                { "Count Swipes Pattern", customizeInputController.countChangePatterns},
                                { "Count Circle Randomize", customizeInputController.countChangeCircles},
                                { "Raw Data. Color Palette", ((ColorPalettes) shapesObjectData.indexColorStyle).ToString()}

                            }); ;
        shapesObjectData.gameObject.GetComponent<EnvironmentItemController>().canTap = true;





        if (!PlayerPrefsManager.HasKey("FirstFinishDrawingObject_" + shapesObjectData.name))
        {
            PlayerPrefsManager.SetBoolean("FirstFinishDrawingObject_" + shapesObjectData.name, true);

            UnityAnalyticsManager.SendEvent(gameObject, UnityAnalytics.ID.First_Finish_Drawing_Object.ToString(),
                new Dictionary<string, object>
                            {
                                { "Object Name", shapesObjectData.name },
                                { "Accuracy draw", drawingInputController.GetAccuracy()},
                                { "Count Swipes Color", customizeInputController.countChangeColors},
                                { "Count Swipes Pattern", customizeInputController.countChangePatterns},
                                { "Count Circle Randomize", customizeInputController.countChangeCircles},
                                { "Raw Data. Color Palette", shapesObjectData.indexColorStyle}

                            });
        }

        // Mode flags are cleared before the camera and canvases are turned off, so Update's check
        // will also keep the customizing canvas hidden.
        isCustomizingMode = false;
        drawingModeActive = false;
        customizeInputController.FinishCustomizing();
        shapesObjectData.OnFinishCustomizeMode();


        DisableDrawingMode();

        drawingCanvas.SetActive(false);
        customizingCanvas.SetActive(false);

        if (topCanvas != null)
        {
            topCanvas.SetActive(true);
        }

        // Listeners run before the object's end animation starts and before the zoom-zone check.
        if(OnFinish != null)
            OnFinish();


        // after customization we need to play the animation if there is some
        if (shapesObjectData.hasAnimation)
        {
            if (shapesObjectData.gameObject.name == "Outhouse")
            {
                shapesObjectData.animator.Play("DoorClose");
            }
            else
                shapesObjectData.gameObject.GetComponent<Animator>().Play("tada");
        }

        if (shapesObjectData.gameObject.GetComponent<EnvironmentItemController>().AIDriven)
        {
            shapesObjectData.gameObject.GetComponent<EnvironmentItemController>().AIController.SetAIActive(true);

        }

        // The zoom zone closes when it lists no shapeObjects, or when every listed object is
        // alreadyDrawn. An empty array also closes it, because the flag stays true.
        if (ChapterManager.instance.currentChapter.zoomZone.shapeObjects == null)
        {
            ChapterManager.instance.currentChapter.zoomZone.DisableDrawingZone();

        }
        else
        {
            bool arrayObjectDrawn = true;
            foreach (var item in ChapterManager.instance.currentChapter.zoomZone.shapeObjects)
            {
                if (item.alreadyDrawn == false)
                    arrayObjectDrawn = false;
            }
            if (arrayObjectDrawn)
                ChapterManager.instance.currentChapter.zoomZone.DisableDrawingZone();

        }

        DrawingInputController.instance.simulatingMode = false;
        BackgroundAmbienceController.instance.PlayOneShotClipDrawingMode(DrawingInputController.instance.finishCustomise, 1);

        shapesObjectData.transform.position = initialPos;

        // Marks the butterfly tutorial done, which switches off the butterfly checks in
        // HasTutorial, SetLineDone and SetupCustomizeMode.
        if(shapesObjectData.gameObject.name.CompareTo("Butterfly shapes")==0)
        {
            PlayerPrefsManager.SetBoolean("tutorialButterflyDone",true);
        }

        artieOverlayPanel.SetActive(false);
    }

    /// <summary>
    /// Frames the whole object for customizing. It is centred on cameraSizeHelper when one is set,
    /// otherwise on the first collider.
    /// </summary>
    void SetupCameraCustomizeMode()
    {
        //setup camera
        if (shapesObjectData.cameraSizeHelper == null)
        {
            drawingCamera.transform.position = shapesObjectData.colliders[0].transform.position - distanceObject * Vector3.forward;
        }
        else
        {
            drawingCamera.transform.position = shapesObjectData.cameraSizeHelper.transform.position - distanceObject * Vector3.forward;
        }

        // The same margin-box measurement as SetCamera. Absolute values are taken here instead of
        // flipping the result's sign.
        Vector3 worldSize = drawingCamera.ScreenToWorldPoint(new Vector3(drawingCamera.pixelWidth * fixedMarginPercent / 100, drawingCamera.pixelHeight * fixedMarginPercent / 100, drawingCamera.transform.position.z + distanceObject)) - drawingCamera.transform.position;

        float worldSizeHeight = Mathf.Abs(worldSize.y);
        float worldSizeWidht = Mathf.Abs(worldSize.x);

        Vector3 sizeShape;
        if (shapesObjectData.cameraSizeHelper == null)
        {
            // Without a helper, the size is the offset from the first collider to its first child.
            // The collider must therefore have at least one child.
            sizeShape = shapesObjectData.colliders[0].transform.GetChild(0).position - shapesObjectData.colliders[0].transform.position;
        }
        else
        {
            sizeShape = shapesObjectData.cameraSizeHelper.GetColliderSize();
        }

        float reference;
        float size;
        // Fits by whichever of the shape's axes is larger, rather than by the aspect comparison
        // SetCamera uses.
        if (sizeShape.y < sizeShape.x)
        {
            reference = worldSizeWidht;
            size = sizeShape.x;
        }
        else
        {
            reference = worldSizeHeight;
            size = sizeShape.y;
        }
        // reference is proportional to the current size, so the result does not depend on it. With
        // margin 20, a size of 3 on the y axis gives 3 / 0.6 = 5.
        drawingCamera.orthographicSize = drawingCamera.orthographicSize / (reference / size);
    }

    public void HighlightButton()
    {
        Debug.LogWarning("highlight of the button has to be done!");
    }

    /// <summary>
    /// A height of 1536 or more gives 0.5, 769 to 1535 gives 0.75, and 768 or less gives 0.9.
    /// </summary>
    public static float GetBigScreenVariation()
    {
        if (1536 <= Screen.height)
        {
            return 0.5f;
        }
        else if (768 < Screen.height)
        {
            return 0.75f;
        }
        else
        {
            return 0.9f;
        }
    }

    /// <summary>
    /// Projects the screen origin and a point percent of Screen.height above it, and returns the
    /// world distance between them. On an orthographic camera of size 5 filling the screen, 8%
    /// gives 0.8 units.
    /// </summary>
    public static float GetWorldSizeFromScreenPercent(float percent, Camera camera)
    {
        Vector3 screenSizeTopLeft = camera.ScreenToWorldPoint(Vector3.up * (Screen.height * percent / 100));
        Vector3 screenSizeBotLeft = camera.ScreenToWorldPoint(Vector3.zero);

        return Mathf.Abs(screenSizeTopLeft.y - screenSizeBotLeft.y);
    }

    //Debug visibility of target area, shape relative to camera, margin an size of the dots
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        if (showGizmos)
        {
            //Draw selecte area of camera to the selected distance
            if (drawingCamera != null)
            {
                // The same margin corner that SetCamera and SetupCameraCustomizeMode fit shapes
                // into.
                Vector3 cameraWorldSize = drawingCamera.ScreenToWorldPoint(new Vector3(drawingCamera.pixelWidth * fixedMarginPercent / 100, drawingCamera.pixelHeight * fixedMarginPercent / 100, drawingCamera.transform.position.z + distanceObject));

                Gizmos.DrawRay(cameraWorldSize + Vector3.forward * 5, Vector3.right);
                Gizmos.DrawRay(cameraWorldSize + Vector3.forward * 5, Vector3.up);

                Gizmos.DrawLine(drawingCamera.transform.position, drawingCamera.transform.position + Vector3.forward * distanceObject);

                Gizmos.color = Color.yellow;

                Vector3 worldSizeBL = drawingCamera.ScreenToWorldPoint(Vector3.zero);
                // The sphere radius uses pixelHeight / 5 directly as a world length.
                Gizmos.DrawSphere(worldSizeBL + Vector3.forward * distanceObject, (float)(drawingCamera.pixelHeight / 5));

                Vector3 worldSizeTR = drawingCamera.ScreenToWorldPoint(new Vector2(drawingCamera.pixelWidth, drawingCamera.pixelHeight));
                Gizmos.DrawSphere(worldSizeTR + Vector3.forward * distanceObject, (float)(drawingCamera.pixelHeight / 5));
            }

            if (currentShapeData != null)
            {
                Gizmos.color = Color.red;
                // Every line is drawn as a straight chord between its locators, quarter-circle
                // lines included.
                for (int i = 0; i < currentShapeData.lineDataList.Count; i++)
                {
                    Gizmos.DrawLine(currentShapeData.lineDataList[i].locatorA.position, currentShapeData.lineDataList[i].locatorB.position);
                }
            }
        }
    }
}
