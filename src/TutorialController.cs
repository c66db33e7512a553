/*
 * Runs the helper hand and arrows for the drawing and customizing tutorials, with currentState as
 * the shared step marker. The start methods store objectData, shapeData and indexLine, and later
 * steps read them, so a start call must come before them. Drawing goes from the simulated first
 * line, through a timed part 2 on the next line, to part 3 on the first undrawn line, and then
 * sleeps. The drawing helper picks among undrawn lines that are long enough on screen, starting
 * from the shape's top-left locator. Customizing steps pass the object's depth to the hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    [System.NonSerialized]
    private bool active = false;

    public HelperHand helperHand;
    public GameObject arrowHelperHorizontal;
    public GameObject arrowHelperVertical;
    public GameObject arrowTutorialHorizontal;
    public GameObject arrowTutorialVertical;

    // private
    private ShapesObjectData objectData;
    /// <summary>
    /// Line i runs from locators[i] to locators[i + 1], and the last line closes back to
    /// locators[0]; every line lookup below follows this rule.
    /// </summary>
    private ShapeData shapeData;
    /// <summary>
    /// A value of -1 means no line was chosen.
    /// </summary>
    private int indexLine;
    private DrawingInputController drawingInputController;

    /// <summary>
    /// Set in Awake, so it holds the last instance to wake.
    /// </summary>
    public static TutorialController instance;

    public enum State
    {
        Drawing_Simulated,
        Drawing_TutorialPart2,
        Drawing_TutorialPart3, // all the lines before the smaller leds
        Customizing_Simulated,
        Customizing_TutorialPart2,
        Drawing_Helper,
        Customizing_VerticalHelper,
        Customizing_HorizontalHelper,
        Sleeping,
    }

    /// <summary>
    /// This value is only the starting one; each Start/Finish method assigns it, and the timers and
    /// the part 3 update read it to cancel stale steps.
    /// </summary>
    public State currentState = State.Drawing_TutorialPart3;
    public int limitLines = 2;

    // Tutorial drawing
    float startDrawingDelay = 3.0f; // delay for draw what you see in Tutorial Part 2
    public float startDrawingHelperDelay = 3.0f; // delay for show Helper Drawing

    // line suitable for hand
    [Range(1, 100)]
    public float minSizeLineHandPercent = 20.0f;

    // Simulaciones demos
    [System.NonSerialized]
    [Header("Simulated Customizing")]
    public int timesSimulatedSwipeColor = 1;
    [System.NonSerialized]
    public int timesSimulatedSwipePattern = 1;
    public int percentScreenSwipeDistance = 50;
    public float delaySimulatedSwipePattern = 1.0f;
    public float delayAppearsButton_Simulation = 10;

    // customizing
    [Header("Customizing")]
    public float customizingSpeedHand = 4;
    public float delayCustomizing = 8;
	
    // Helper
    [Header("Helper Drawing")]
    public float delay_HelperDrawing = 20;  // delay until the first helper appers
	public float delay_secondShapeDrawing = 12;  // delay for next forms
	private float realDelay_helperDrawing = 20;

    // VERTICAL HELPER CUSTOMIZING
    [Header("Helper Customizing")]
    public float delay_HelperCustomizing = 20;
    public float delay_secondShapeCustomizing = 12; 
    private float realDelay_helperCustomizing = 20;
	
	
    public float delayArrowVisible = 2;
    public float delayArrowInvisible = 5;


    /// <summary>
    /// Set by StartDrawing_Helper from the sign of the shape's x scale, and read by GetIndexLine to
    /// reverse the search.
    /// </summary>
    private bool isFlipped = false;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        drawingInputController = GetComponent<DrawingInputController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Outside both modes, the helper arrows are deactivated, while the tutorial arrows stay
        // active but are faded to alpha 0.
        if (!DrawingManager.GetInstance().isDrawing && !DrawingManager.GetInstance().isCustomizingMode)
        {
            arrowHelperHorizontal.SetActive(false);
            arrowHelperVertical.SetActive(false);
            arrowTutorialHorizontal.GetComponent<ArrowTutorial>().SetAlpha(0);
            arrowTutorialVertical.GetComponent<ArrowTutorial>().SetAlpha(0);
        }
        
    }

    // ----- Drawing Simulation -----

    public void StartDrawing_Simulated(ShapesObjectData objectData, ShapeData shapeData)
    {
        currentState = State.Drawing_Simulated;
        this.objectData = objectData;
        this.shapeData = shapeData;

        indexLine = 0;
        helperHand.gameObject.SetActive(true);
        helperHand.InitializeAndActive(shapeData.locators[indexLine].position, shapeData.locators[indexLine + 1].position);
    }

    public void FinishDrawing_Simulated()
    {
        helperHand.Deactivate();
    }

    // ----- Tutorial Part 2 Drawing -----

    public IEnumerator StartDrawing_TutorialPart2Timer()
    {
        // The caller has to run this enumerator with StartCoroutine. After the delay, part 2
        // starts only if the state is still Drawing_Simulated, so any state change during the wait
        // cancels it.
        yield return new WaitForSeconds(startDrawingDelay);
        if (currentState == State.Drawing_Simulated)
        {
            StartDrawing_TutorialPart2();
        }
    }

    private void StartDrawing_TutorialPart2()
    {
        currentState = State.Drawing_TutorialPart2;
        indexLine++;
        helperHand.InitializeAndActive(shapeData.locators[indexLine].position, shapeData.locators[indexLine + 1].position);
    }

    public void FinishDrawing_TutorialPart2()
    {
        helperHand.Deactivate();
    }


    // ----- Tutorial Part 3 Drawing -----
    public void StartDrawing_TutorialPart3()
    {
        StartCoroutine(StartDrawing_TutorialPart3Timer());
    }

    private IEnumerator StartDrawing_TutorialPart3Timer()
    {
        yield return new WaitForSeconds(startDrawingHelperDelay);
        UpdateDrawing_TutorialPart3();
    }

    public void UpdateDrawing_TutorialPart3()
    {
        if (currentState == State.Customizing_Simulated || currentState == State.Customizing_TutorialPart2)                       // if we change to customize mode while the effect is going on, we return
            return;

        if (DrawingManager.GetInstance().shapesObjectData.shapeList[0] != DrawingManager.GetInstance().currentShapeData)      // if the shapeData where the tutorial should appear is not active we dont show the effect
            return;

        currentState = State.Drawing_TutorialPart3;
        // The hand is activated before a line is chosen and is only given a path if a suitable
        // line is found.
        helperHand.Active();
        indexLine = -1;
        bool isLastLine = false;
        List<int> linesInCamera = new List<int>();
        // Only the first undrawn line is considered: the loop breaks after it whether or not it is
        // long enough. If it is too short, indexLine stays -1 and no path is set.
        for (int i = 0; i < shapeData.lineDataList.Count; i++)
            if (!shapeData.lineDataList[i].alreadyDrawn)
            {
                int index = i;

                if (index == shapeData.lineDataList.Count - 1)
                    isLastLine = true;
                else
                    isLastLine = false;

                bool isSuitableForHand;
                if (isLastLine)
                    isSuitableForHand = IsLineSuitableForHand(shapeData.locators[index].position, shapeData.locators[0].position);
                else
                    isSuitableForHand = IsLineSuitableForHand(shapeData.locators[index].position, shapeData.locators[index + 1].position);

                if (isSuitableForHand)
                    indexLine = index;

                break;
            }

        // isLastLine is recomputed from the chosen index; with -1 it is false and the guard below
        // skips.
        if (indexLine == shapeData.lineDataList.Count - 1)
            isLastLine = true;
        else
            isLastLine = false;

        if (0 <= indexLine )
        {
            if (isLastLine)
                helperHand.InitializeAndActive(shapeData.locators[indexLine].position, shapeData.locators[0].position);
            else
                helperHand.InitializeAndActive(shapeData.locators[indexLine].position, shapeData.locators[indexLine + 1].position);
        }
    }

    

    public void FinishDrawing_TutorialPart3()
    {
        // Sleeping leaves the part 2 timer and part 3 update with no tutorial state to act on.
        currentState = State.Sleeping;
        helperHand.Deactivate();
    }

    // ----- Helper Drawing -----
    public void StartDrawing_Helper(ShapeData shapeData)
    {
        // Unlike part 3, this collects every undrawn line that is long enough and lets
        // GetIndexLine pick among them.
        currentState = State.Drawing_Helper;
        this.shapeData = shapeData;
        indexLine = -1;
        bool isLastLine = false;
        List<int> linesInCamera = new List<int>();

        // A negative x scale marks a mirrored shape, and a zero scale counts as not flipped.
        if (0 <= shapeData.transform.localScale.x)
            isFlipped = false;
        else
            isFlipped = true;


        for (int i = 0; i < shapeData.lineDataList.Count; i++)
        {
            int index = i;

            if (!shapeData.lineDataList[i].alreadyDrawn)
            {
                bool isSuitableForHand;
                if (index == shapeData.lineDataList.Count - 1)
                    isSuitableForHand = IsLineSuitableForHand(shapeData.locators[index].position, shapeData.locators[0].position);
                else
                    isSuitableForHand = IsLineSuitableForHand(shapeData.locators[index].position, shapeData.locators[index + 1].position);

                if (isSuitableForHand)
                    linesInCamera.Add(index);
            }
        }
        // With no long-enough undrawn line, the method returns with the state already set to
        // Drawing_Helper, indexLine at -1 and the hand untouched.
        if (linesInCamera.Count == 0)
            return;

        indexLine = GetIndexLine(shapeData.locators, linesInCamera);

        if (0 <= indexLine )
        {
            if (indexLine == shapeData.lineDataList.Count - 1)
                isLastLine = true;
            else
                isLastLine = false;

            // Quarter-circle lines pass the shape's centre so the hand can follow an arc instead
            // of a straight segment.
            bool isCircleArce = shapeData.lineDataList[indexLine].lineType == ShapeData.LineData.LineType.QUATER_CIRCLE ? true : false;

            if (isLastLine)
                helperHand.InitializeAndActive(shapeData.locators[indexLine].position, shapeData.locators[0].position, isCircleArce, shapeData.transform.position);
            else
                helperHand.InitializeAndActive(shapeData.locators[indexLine].position, shapeData.locators[indexLine + 1].position, isCircleArce, shapeData.transform.position);
        }
    }

    /// <summary>
    /// This temporarily rewrites the locators' world positions. It negates x, picks the highest y,
    /// breaks ties by the larger negated x (the smaller original x), and then negates back. For
    /// example, (2,5), (-1,5) and (0,3) give index 1, the top-left point. An empty array returns 0.
    /// </summary>
    private int GetIndexBestMatchCW(Transform[] locators)                           // Since clockwise, the best located point, is the one point locator in top-left side
    {
        // Flip the point in x coord for match the anti-clock wise algorithm
        for (int i = 0; i < locators.Length; i++)
            locators[i].position = new Vector3(-locators[i].position.x, locators[i].position.y, locators[i].position.z);

        // Index 0 is the starting best, so the loop compares from 1 onward.
        int indexBestMatch = 0;
        for (int i = 1; i < locators.Length; i++)
        {
            if (locators[indexBestMatch].position.y == locators[i].position.y)                // In case that more than one point share the same y
            {
                if (locators[indexBestMatch].position.x < locators[i].position.x)
                    indexBestMatch = i;
            }
            else if (locators[indexBestMatch].position.y < locators[i].position.y)
                indexBestMatch = i;
        }

        // Flip back
        for (int i = 0; i < locators.Length; i++)
            locators[i].position = new Vector3(-locators[i].position.x, locators[i].position.y, locators[i].position.z);

        return indexBestMatch;
    }
    /// <summary>
    /// Requires a non-empty candidate list. Not flipped, it takes the first candidate at or after
    /// the start; flipped, the last candidate below it. Example: start 3, candidates [0,1,4] gives
    /// 4, or 1 when flipped.
    /// </summary>
    private int GetIndexLine(Transform[] locators, List<int> candidateIndicesList)                                // best line by using getIndexBestMatch 
    {
        // Note that this call moves the locators and restores them before returning.
        int indexBestMatch = GetIndexBestMatchCW(locators);                                             // We get the start point

        int newIndex = indexBestMatch;      
        bool foundIndex = false;
        for (int i = 0; i < candidateIndicesList.Count; i++)
        {
            // When not flipped, the loop stops at the first candidate at or after the start; when
            // flipped, it keeps overwriting with each candidate below the start.
            if ((!isFlipped && indexBestMatch <= candidateIndicesList[i]) ||
                (isFlipped && candidateIndicesList[i] < indexBestMatch))
            {
                newIndex = candidateIndicesList[i];
                foundIndex = true;
                // Flipped, the search runs on to the last candidate below the start, the nearest
                // in reverse order.
                if (!isFlipped)
                    break;
            }
        }

        // if the candidate line index is lower than the bestMatchIndex we should return the first candidate index (in case bestMatch is the last index and the candidate the first one)
        if (!foundIndex)
        {
            // This wraps around. Not flipped with start 5 and candidates [0,2], nothing is ≥ 5, so
            // 0 is returned. Flipped with start 0 and candidates [2,4], nothing is below 0, so 4
            // is returned.
            if (!isFlipped)
                newIndex = candidateIndicesList[0];
            else
                newIndex = candidateIndicesList[candidateIndicesList.Count - 1];
        }

        return newIndex;
    }

    bool IsLineSuitableForHand(Vector3 pointALine, Vector3 pointBLine)
    {
        float lineSizePercentage;

        Vector3 screenPointA = DrawingManager.GetInstance().drawingCamera.WorldToScreenPoint(pointALine);
        Vector3 screenPointB = DrawingManager.GetInstance().drawingCamera.WorldToScreenPoint(pointBLine);

        // Only screen x and y are used, and the length is a percentage of screen width: two points
        // 250 pixels apart on a 1000-pixel-wide screen give 25, which passes the default minimum
        // of 20.
        lineSizePercentage = (Vector2.Distance(new Vector2(screenPointB.x, screenPointB.y), new Vector2(screenPointA.x, screenPointA.y))*100) / Screen.width;

        if (minSizeLineHandPercent <= lineSizePercentage)
            return true;

        return false;
    }

    public void FinishDrawing_Helper()
    {
        helperHand.Deactivate();
    }

    // ----- Custumizing Simulation -----

    public void StartCustomizing_Simulated(ShapesObjectData objectData)
    {
        currentState = State.Customizing_Simulated;
        this.objectData = objectData;
        // The flag passed here is false, as in StartCustomizing_HorizontalHelper; the pattern demo
        // later passes true, as the vertical helper does.
        helperHand.InitializeAndActiveAutomatic(DrawingManager.GetInstance().drawingCamera, objectData.transform.position.z, false);
    }

    public void FinishCustomizing_SimulatedColors()
    {
        helperHand.Deactivate();
        // The colour demo ends at once, and the pattern demo follows after
        // delaySimulatedSwipePattern seconds.
        StartCoroutine(FinishCustomizing_SimulatedPattern());
    }
    private IEnumerator FinishCustomizing_SimulatedPattern()
    {
        yield return new WaitForSeconds(delaySimulatedSwipePattern);
        // If customizing ended or the state changed during the wait, the pattern demo is skipped.
        if (currentState != State.Customizing_Simulated || !DrawingManager.GetInstance().isCustomizingMode)
            yield break;
        helperHand.InitializeAndActiveAutomatic(DrawingManager.GetInstance().drawingCamera, objectData.transform.position.z, true);
    }
    public void FinishCustomizing_Simulated()
    {
        helperHand.Deactivate();

    }

    // ----- Customizing Tutorial Part 2 -----
    public void StartCustomizing_TutorialPart2()
    {
        currentState = State.Customizing_TutorialPart2;
        // This reuses objectData from an earlier customizing start call and uses the hand overload
        // without the flag.
        helperHand.InitializeAndActiveAutomatic(DrawingManager.GetInstance().drawingCamera, objectData.transform.position.z);
    }

    // ----- Customizing Helper ----
    public void StartCustomizing_HorizontalHelper(ShapesObjectData objectData)
    {
        this.objectData = objectData;
        currentState = State.Customizing_HorizontalHelper;
        helperHand.InitializeAndActiveAutomatic(DrawingManager.GetInstance().drawingCamera, objectData.transform.position.z, false);
    }

    public void StartCustomizing_VerticalHelper(ShapesObjectData objectData)
    {
        this.objectData = objectData;
        currentState = State.Customizing_VerticalHelper;
        helperHand.InitializeAndActiveAutomatic(DrawingManager.GetInstance().drawingCamera, objectData.transform.position.z, true);
    }

    public void EnableArrows()
    {
        // Each arrow's object is activated before Activate is called on its ArrowHelper.
        arrowHelperHorizontal.SetActive(true);
        arrowHelperHorizontal.GetComponent<ArrowHelper>().Activate();

        arrowHelperVertical.SetActive(true);
        arrowHelperVertical.GetComponent<ArrowHelper>().Activate();
    }

    public void DisableArrows()
    {
        // Deactivate runs while the arrow objects are still active, and they are hidden only
        // afterwards.
        arrowHelperHorizontal.GetComponent<ArrowHelper>().Deactivate();
        arrowHelperVertical.GetComponent<ArrowHelper>().Deactivate();
        arrowHelperHorizontal.SetActive(false);
        arrowHelperVertical.SetActive(false);
    }

    public bool IsSimulationActivated()
    {
        // This is true only in the two simulated states, not in the tutorial parts or the helpers.
        return (currentState == State.Drawing_Simulated || currentState == State.Customizing_Simulated);
    }

   
}
