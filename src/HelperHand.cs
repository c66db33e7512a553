/*
 * Animates a tutorial hand sprite that shows the player a swipe. Setup methods place it at start
 * and end points in world space and set activated. Update then picks a motion from
 * TutorialController's current state: a one-way slide, an endless back-and-forth, or passes
 * separated by pauses. Forward passes move the hand straight toward pointB. Return passes advance
 * a hidden straight-line position toward pointA and offset the hand sideways along repositionCurve
 * while enlarging it. Speed, scale and rotation follow the drawing camera's orthographic size and
 * the hand's screen position, and the sprite fades in while moving and out at rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelperHand : MonoBehaviour
{

    /// <summary>
    /// Invoked in SimulatedCustomizingSwipe each time the hand reaches pointB.
    /// </summary>
    public delegate void OnFinishSimulatedSwipeDelegate();
    public OnFinishSimulatedSwipeDelegate OnFinishSimulatedSwipe;
    public SpriteRenderer sprite;
    /// <summary>
    /// pointA and pointB are the start and end of the swipe; pointC and pointD are a second pair
    /// used only by HelperCustomizingSwipe.
    /// </summary>
    [HideInInspector]
    public Vector3 pointA = Vector3.zero;
    [HideInInspector]
    public Vector3 pointB = Vector3.zero;
    [HideInInspector]
    public Vector3 pointC = Vector3.zero;
    [HideInInspector]
    public Vector3 pointD = Vector3.zero;
    /// <summary>
    /// Positive while heading to pointB, negative while heading back to pointA; flipped on arrival.
    /// </summary>
    private int dirSwipe = 1;
    public float speedAlpha = 50f;
    private Transform handTransform;
    public ArrowTutorial arrowTutorialHorizontal;
    public ArrowTutorial arrowTutorialVertical;
    private ArrowTutorial currentArrowTutorial;
    private float alphaSprite = 1;
    private int dirAlpha = 1;
    /// <summary>
    /// When true, HelperCustomizingSwipe moves from pointC to pointD, otherwise from pointA to
    /// pointB; it is toggled after each pass.
    /// </summary>
    private bool isVerticalMovement = true;
    /// <summary>
    /// Set when a pass is done and cleared once the pause in DelayedSwipe or HelperCustomizingSwipe
    /// runs out.
    /// </summary>
    private bool loopFinished;

    [Header("Simulated Drawing")]
    public float simulatedDrawingSpeed = 2f;

    [Header("Drawing")]
    public float drawingSpeed = 4f;
    public float maxAngleTop = 10f;
    public float cornerAngleAxisZ = 45f;
    public float maxAngleLeft = 105f;
    public float drawingBackSpeed = 6f;
    public float rotationSpeed = 8f;
    public float scaleSpeed = 1f;
    public float scale = 1.3f;
    /// <summary>
    /// Straight-line position that curved and return movements advance; the visible hand is this
    /// plus an offset, so it must equal the hand position when such a movement starts.
    /// </summary>
    private Vector3 positionWithoutCurveY = Vector3.zero;
    private Vector3 centerShape = Vector3.zero;

    public bool activated;
    public bool simulatingDrag;
    private Camera drawingCamera;
    /// <summary>
    /// Length from A to B, used to size the side offset of the return path.
    /// </summary>
    private float initialDistance;
    private int phaseDrawingBack;
    public AnimationCurve repositionCurve;
    [Header("Drawing helper")]
    public float delayBetweenSwipeHelper = 5f;
    /// <summary>
    /// Time the current pause began, or -1 when no pause is running.
    /// </summary>
    private float startTimeSwipeHelper = -1f;
    [Header("Drawing helper")]
    private float startTimeCustomizingHelper = -1f;
    public TutorialController tutorialController;
    private bool curvedLine;

    void Start()
    {

        handTransform = sprite.transform;

    }

    void Update()
    {

        if (!activated)
        {
            FacingOut();

            // While inactive, the arrow still tracks the fading sprite so both vanish together;
            // the arrow's alpha is capped at 0.5.
            if(TutorialController.instance.currentState == TutorialController.State.Customizing_Simulated) {
                if(currentArrowTutorial != null) {
                        
                        currentArrowTutorial.SetAlpha(Mathf.Clamp(sprite.color.a, 0f, 0.5f));
                }
            }

        }
        else
        {
            SetupScale();
            // Each state selects a motion pattern; states not listed leave the hand where it is.
            switch (TutorialController.instance.currentState)
            {

                case TutorialController.State.Drawing_Simulated:
                    FacingIn();
                    SimulatedDrawingSwipe();
                    break;

                case TutorialController.State.Drawing_TutorialPart2:
                    FacingIn();
                    Swipe();
                    break;

                case TutorialController.State.Drawing_TutorialPart3:
                    DelayedSwipe(delayBetweenSwipeHelper);
                    break;

                case TutorialController.State.Drawing_Helper:
                    DrawingSwipe_Helper();
                    break;

                case TutorialController.State.Customizing_Simulated:
                    FacingIn();
                    SimulatedCustomizingSwipe();
                    // currentArrowTutorial is assigned only by the automatic initializer that
                    // takes a direction flag, so this state needs that initializer to have run.
                    currentArrowTutorial.SetAlpha(Mathf.Clamp(sprite.color.a, 0f, 0.5f));
                    break;

                case TutorialController.State.Customizing_TutorialPart2:
                    HelperCustomizingSwipe();
                    break;

                case TutorialController.State.Customizing_VerticalHelper:
                case TutorialController.State.Customizing_HorizontalHelper:
                    FacingIn();
                    SimulatedDrawingSwipe();
                    break;
            }
        }
    }

    private void SetupScale()
    {
        // Scale is half the camera multiplier, clamped: ortho size 5 gives 0.5, 10 gives 1.0, and
        // 40 would give 4 but is capped at 1.
        transform.localScale = Vector3.one * Mathf.Clamp(0.5f * GetMultiplierSizeCamera(), 0.05f, 1f);
    }

    /// <summary>
    /// Returns the orthographic size over 5, which is 1 at size 5; speeds multiplied by it cover
    /// the same share of the view at any zoom.
    /// </summary>
    float GetMultiplierSizeCamera()
    {
        float orthoSize = DrawingManager.GetInstance().drawingCamera.orthographicSize;
        return orthoSize / 5f;
    }

    void DrawingSwipe_Helper()
    {
        // A one-way pass: the hand moves to pointB, then stays there and fades out; 0.005 is the
        // arrival tolerance.
        if (Vector3.Distance(transform.position, pointB) < 0.005f)
        {
            FacingOut();
        }
        else
        {
            FacingIn();
            MoveHandToPointB_Helper();
        }
    }

    void SimulatedCustomizingSwipe()
    {
        // Back-and-forth between A and B with no pause, raising OnFinishSimulatedSwipe at each
        // arrival at B.
        if (0 < dirSwipe)
        {
            if (Vector3.Distance(transform.position, pointB) < 0.005f)
            {
                dirSwipe *= -1;
                OnFinishSimulatedSwipe();
                // Syncs the straight-line position to the hand so the return path in
                // MoveHandToPointA starts at B.
                positionWithoutCurveY = transform.position;
            }
            else
            {
                MoveHandToPointB();
            }
        }
        else
        {
            if (Vector3.Distance(transform.position, pointA) < 0.005f)
            {
                dirSwipe *= -1;
                phaseDrawingBack = 0;
            }
            else
            {
                MoveHandToPointA();
            }
        }
    }

    void HelperCustomizingSwipe()
    {
        // A loop of single passes separated by pauses of tutorialController.delayCustomizing
        // seconds, alternating between the C-to-D and A-to-B paths.
        if (loopFinished)
        {
            if (startTimeCustomizingHelper < 0)
            {
                startTimeCustomizingHelper = Time.time;
            } 
            
            // When the pause ends, the hand jumps to the start of the next path, and the movement
            // block below runs in the same frame.
            if (startTimeCustomizingHelper + tutorialController.delayCustomizing < Time.time)
            {
                startTimeCustomizingHelper = -1f;
                loopFinished = false;

                if (isVerticalMovement)
                {
                    transform.position = pointC;
                }
                else
                {
                    transform.position = pointA;
                }
            }

            FacingOut();
        }
       
        if (!loopFinished)
        {
      
            // Moves only while dirSwipe is positive, which the automatic initializers set;
            // arriving ends the pass without a return trip.
            if (0 < dirSwipe)
            {
                if ((!isVerticalMovement && Vector3.Distance(transform.position, pointB) < 0.005f) || (isVerticalMovement && Vector3.Distance(transform.position, pointD) < 0.005f))
                {
                    loopFinished = true;
                    // Flips the path so the next pass after the pause uses the other pair of
                    // points; after reaching D, the next pass runs from A to B.
                    isVerticalMovement = !isVerticalMovement;
                    //Swap movement
                   
                }
                else
                {
                    if (isVerticalMovement)
                    {
                        MoveTo(pointD, tutorialController.customizingSpeedHand);
                    }
                    else
                    {
                        MoveTo(pointB, tutorialController.customizingSpeedHand);
                    }
                }

                RotateAxisZ();
                FacingIn();
            }          
        }
    }

    void DelayedSwipe(float delay)
    {
        
        // Each loop is a pass to B fading in, a return to A fading out, then a pause of delay
        // seconds before the next loop.
        if (loopFinished)
        {
            if (startTimeSwipeHelper < 0)
            {
                startTimeSwipeHelper = Time.time;
            } 
            
            if (startTimeSwipeHelper + delay < Time.time)
            {
                startTimeSwipeHelper = -1f;
                loopFinished = false;
            }          

            FacingOut();
        }
       
        if (!loopFinished)
        {
            if (0 < dirSwipe)
            {
                if (Vector3.Distance(transform.position, pointB) < 0.005f)
                {
                    dirSwipe *= -1;
                    positionWithoutCurveY = transform.position;
                }
                else
                {
                    MoveHandToPointB();
                }

                FacingIn();
            }
            else
            {
                if (Vector3.Distance(transform.position, pointA) < 0.005f)
                {
                    dirSwipe *= -1;
                    phaseDrawingBack = 0;
                    // Marks the loop done; the next frame starts the pause timer.
                    loopFinished = true;
                }
                else
                {
                    MoveHandToPointA();
                }

                FacingOut();
            }
        }
    }


    void SimulatedDrawingSwipe()
    {
        // One-way slide to pointB that starts fading out within 0.2 units of it, while still
        // moving.
        float dist = Vector3.Distance(transform.position, pointB);

        if(dist < 0.2f) {
            FacingOut();
        }

        if (tutorialController.currentState == TutorialController.State.Customizing_HorizontalHelper
        || tutorialController.currentState == TutorialController.State.Customizing_VerticalHelper) {
            // In the customizing helper states, speed is five times larger and scaled by the
            // camera: speed 2 at ortho size 10 moves 2*5*2 = 20 units per second. Other states use
            // the raw speed.
            float orthoSize = DrawingManager.GetInstance().drawingCamera.orthographicSize;
            float mult = orthoSize / 5f;
            transform.position = Vector3.MoveTowards(transform.position, pointB, simulatedDrawingSpeed * 5 * Time.deltaTime * mult);
        }
        else {
               transform.position = Vector3.MoveTowards(transform.position, pointB, simulatedDrawingSpeed * Time.deltaTime);
        }
    }

    void Swipe()
    {

        // Endless back-and-forth between A and B with no pause and no callback.
        if (0 < dirSwipe)
        {
            if (Vector3.Distance(transform.position, pointB) < 0.005f)
            {
                dirSwipe *= -1;
                positionWithoutCurveY = transform.position;
            }
            else
            {
                MoveHandToPointB();
            }
        }
        else
        {
            if (Vector3.Distance(transform.position, pointA) < 0.005f)
            {
                dirSwipe *= -1;
                phaseDrawingBack = 0;
            }
            else
            {
                MoveHandToPointA();
            }
        }
    }



    public void MoveHandToPointB_Helper()
    {

        // A straight line uses MoveTo; a curved line keeps the hand on a circle around centerShape
        // that passes through pointB.
        if (!curvedLine)
        {
            MoveTo(pointB, drawingSpeed);
        }
        else
        {

            positionWithoutCurveY = Vector3.MoveTowards(positionWithoutCurveY, pointB, drawingSpeed * Time.deltaTime * GetMultiplierSizeCamera());

            float d1 = Vector3.Distance(pointB, centerShape);
            float d2 = Vector3.Distance(positionWithoutCurveY, centerShape);

            // Pushes the straight-line point along its direction from centerShape until its
            // distance from the centre is d1. With the centre at the origin, B at (3,0) and the
            // tracked point at (1,1), the hand lands at about (2.12,2.12), at radius 3.
            Vector3 dir = (positionWithoutCurveY - centerShape).normalized * (d1 - d2);

            transform.position = positionWithoutCurveY + dir;
        }

        RotateAxisZ();
    }

    public void MoveHandToPointB()
    {
        // Straight move; unlike the return trip it leaves positionWithoutCurveY untouched, and
        // callers resync it on arrival.
        MoveTo(pointB, drawingSpeed);
        RotateAxisZ();
    }

    public void MoveHandToPointA()
    {
        // Moves the straight-line position toward A at drawingBackSpeed, scaled by the camera.
        positionWithoutCurveY = Vector3.MoveTowards(positionWithoutCurveY, pointA, drawingBackSpeed * Time.deltaTime * GetMultiplierSizeCamera());


        // 0 at pointB and 1 at pointA, so the curve can shape the detour along the return.
        float normalizedDist = Vector3.Distance(positionWithoutCurveY, pointB) / Vector3.Distance(pointA, pointB);

        // Perpendicular to the swipe in the XY plane: for B - A = (1,0,0) the cross product is
        // (0,-1,0), and its negation points up, along +y.
        Vector3 dir = -(Vector3.Cross(pointB - pointA, Vector3.forward)).normalized;

        // The detour is at most 15% of the swipe length times the curve value, e.g. 0.6 units for
        // a 4-unit swipe with curve value 1.
        float sideOffset = initialDistance * (.15f);

        transform.position = positionWithoutCurveY + dir * sideOffset * repositionCurve.Evaluate(normalizedDist);

        RotateAxisZ();

        // Scale grows with the same curve value: with scale 1.3, curve 0 gives 1 and curve 1 gives
        // 1.3.
        handTransform.localScale = Vector3.one * (1 + (scale - 1) * repositionCurve.Evaluate(normalizedDist));
    }

    /// <summary>
    /// Leaves curvedLine and centerShape as they were; only Deactivate resets curvedLine.
    /// </summary>
    public void InitializeAndActive(Vector3 pointA, Vector3 pointB)
    {

        gameObject.SetActive(true);

        // A mirrored shape (negative x scale) reverses the swipe, so the hand starts from the
        // second point given.
        if (DrawingManager.GetInstance().currentShapeData.transform.localScale.x < 0f)
        {
            //Right to left.
            this.pointA = pointB;
            this.pointB = pointA;
            // pointB here is the parameter, which is now this.pointA, so the hand starts at the
            // new start point.
            transform.position = pointB;
        }
        else
        {
            this.pointA = pointA;
            this.pointB = pointB;
            transform.position = pointA;
        }
        dirSwipe = 1;

        activated = true;
        alphaSprite = 0f;

        initialDistance = Vector3.Distance(pointA, pointB);

        loopFinished = false;
    }

    public void InitializeAndActive(Vector3 pointA, Vector3 pointB, bool curvedLine, Vector3 centerShape)
    {

        gameObject.SetActive(true);

        this.curvedLine = curvedLine;
        this.centerShape = centerShape;

        if (DrawingManager.GetInstance().currentShapeData.transform.localScale.x < 0f)
        {
            //Right to left.
            this.pointA = pointB;
            this.pointB = pointA;
            transform.position = pointB;
        }
        else
        {
            this.pointA = pointA;
            this.pointB = pointB;
            transform.position = pointA;
        }

        // The curved path advances this straight-line position from the start, so it must match
        // the hand now.
        positionWithoutCurveY = transform.position;
        dirSwipe = 1;

        activated = true;
        alphaSprite = 0f;

        initialDistance = Vector3.Distance(pointA, pointB);

        loopFinished = false;
    }

    public void InitializeAndActiveAutomatic(Camera drawingCamera, float posZ, bool isVerticalMovement)
    {

        gameObject.SetActive(true);

        this.drawingCamera = drawingCamera;

        int percentScreenSwipeDistance = TutorialController.instance.percentScreenSwipeDistance;
        // Half of the unused screen percent becomes the margin: a swipe distance of 60 gives 20.
        int halfPercentForMargin = (100 - percentScreenSwipeDistance) / 2;

        if (isVerticalMovement)
        {
            // The vertical path halves the margin again. With margin 20 and a 1920-pixel height,
            // pointA is at pixel 1728 and pointB at 192, spanning 80% of the height. pointA's
            // expression is integer arithmetic, so it truncates.
            pointA = drawingCamera.ScreenToWorldPoint(Vector3.right * Screen.width / 2f + Vector3.up * (Screen.height - Screen.height * halfPercentForMargin / 2 / 100));
            // The screen point has z 0, so the world depth is set from posZ.
            pointA.z = posZ;
            pointB = drawingCamera.ScreenToWorldPoint(Vector3.right * Screen.width / 2f + Vector3.up * Screen.height * halfPercentForMargin / 2 / 100);
            pointB.z = posZ;
            currentArrowTutorial = arrowTutorialVertical;
        }
        else
        {
            // The horizontal path uses the full margin: with margin 20 it runs from 20% to 80% of
            // the width.
            pointA = drawingCamera.ScreenToWorldPoint(Vector3.up * Screen.height / 2f + Vector3.right * Screen.width * halfPercentForMargin / 100);
            pointA.z = posZ;
            pointB = drawingCamera.ScreenToWorldPoint(Vector3.right * (Screen.width - (Screen.width * halfPercentForMargin / 100)) + Vector3.up * Screen.height / 2f);
            pointB.z = posZ;
            currentArrowTutorial = arrowTutorialHorizontal;
        }
        dirSwipe = 1;

        activated = true;
        transform.position = pointA;
        alphaSprite = 0f;

        initialDistance = Vector3.Distance(pointA, pointB);

        loopFinished = false;
    }

    public void InitializeAndActiveAutomatic(Camera drawingCamera, float posZ)
    {

        gameObject.SetActive(true);

        this.drawingCamera = drawingCamera;

        int percentScreenSwipeDistance = TutorialController.instance.percentScreenSwipeDistance;
        int halfPercentForMargin = (100 - percentScreenSwipeDistance) / 2;

        // pointA and pointB run top to bottom at mid width, and pointC and pointD run left to
        // right at mid height, each inset by the full margin.
        pointA = drawingCamera.ScreenToWorldPoint(Vector3.right * Screen.width / 2f + Vector3.up * (Screen.height - Screen.height * halfPercentForMargin / 100));
        pointA.z = posZ;
        pointB = drawingCamera.ScreenToWorldPoint(Vector3.right * Screen.width / 2f + Vector3.up * Screen.height * halfPercentForMargin / 100f);
        pointB.z = posZ;

        pointC = drawingCamera.ScreenToWorldPoint(Vector3.up * Screen.height / 2f + Vector3.right * Screen.width * halfPercentForMargin / 100f);
        pointC.z = posZ;
        pointD = drawingCamera.ScreenToWorldPoint(Vector3.right * (Screen.width - (Screen.width * halfPercentForMargin / 100)) + Vector3.up * Screen.height / 2f);
        pointD.z = posZ;

        dirSwipe = 1;

        activated = true;
        transform.position = pointC;
        alphaSprite = 0f;

        isVerticalMovement = true;
        // Starts in the finished state with the pause already running, so the hand waits
        // delayCustomizing seconds at pointC before the first pass.
        startTimeCustomizingHelper = Time.time;
        loopFinished = true;
    }

    /// <summary>
    /// Re-enables motion with the points from the last setup.
    /// </summary>
    public void Active()
    {

        activated = true;
        gameObject.SetActive(true);

    }

    /// <summary>
    /// Stops motion, after which Update fades the sprite out; curvedLine is cleared so the next
    /// setup defaults to a straight path.
    /// </summary>
    public void Deactivate()
    {
        activated = false;
        curvedLine = false;
    }

    private void FacingIn()
    {
        Color alpha = sprite.color;

        // speedAlpha is alpha per second: the default 50 fades fully in within 0.02 s.
        alpha.a += speedAlpha * Time.deltaTime;

        alpha.a = Mathf.Clamp(alpha.a, 0f, 1f);
        sprite.color = alpha;
    }

    void FacingOut()
    {
        Color alpha = sprite.color;

        // Fades five times faster than FacingIn.
        alpha.a -= (speedAlpha * 5) * Time.deltaTime;

        alpha.a = Mathf.Clamp(alpha.a, 0f, 1f);
        sprite.color = alpha;

        if (alpha.a <= 0)
        {



        }
    }

    public void MoveTo(Vector3 targetPos, float speed)
    {
        // Speed is in world units per second at ortho size 5 and scales with zoom.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime * GetMultiplierSizeCamera());
    }

    public void RotateAxisZ()
    {
        // Maps the hand's height, from 10% to 90% of the screen, onto 0 to 100 percent.
        Vector3 maxTopPosition = DrawingManager.GetInstance().drawingCamera.ScreenToWorldPoint(Vector2.up * Screen.height * .9f);
        Vector3 minTopPosition = DrawingManager.GetInstance().drawingCamera.ScreenToWorldPoint(Vector2.up * Screen.height * .1f);

        float percetHandYPosition = ((transform.position.y - minTopPosition.y) * 100) / (maxTopPosition.y - minTopPosition.y);
        // The angle goes from cornerAngleAxisZ at the bottom to maxAngleTop at the top: 45 to 10
        // with the defaults.
        float angleZ_inY = ((maxAngleTop - cornerAngleAxisZ) * percetHandYPosition) / 100 + cornerAngleAxisZ;
        angleZ_inY = Mathf.Clamp(angleZ_inY, 0f, 100f);

        Vector3 maxPositions = DrawingManager.GetInstance().drawingCamera.ScreenToWorldPoint(Vector2.right * Screen.width * .9f);
        Vector3 minPositions = DrawingManager.GetInstance().drawingCamera.ScreenToWorldPoint(Vector2.right * Screen.width * .1f);


        // The x percent is 0 at 90% of the width and 100 at 10%, so the angle grows from 45 on the
        // right to 105 on the left, then is clamped to 100.
        float percentHandXPosition = ((transform.position.x - maxPositions.x) * 100) / (minPositions.x - maxPositions.x);
        float angleZ_inX = ((maxAngleLeft - cornerAngleAxisZ) * percentHandXPosition) / 100 + cornerAngleAxisZ;
        angleZ_inX = Mathf.Clamp(angleZ_inX, 0f, 100f);

        // Averages both: at screen centre the y angle is 27.5 and the x angle 75, giving 51.25
        // degrees about Z.
        float rotZ = (angleZ_inY + angleZ_inX) / 2;

        handTransform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
    }

    void ScaleHand(int dir)
    {

        float sca = handTransform.localScale.x;

        if (dir < 0)
        {
            //Increasing size
            sca = Mathf.MoveTowards(sca, 1f, scaleSpeed * 1 / 2 * Time.deltaTime);
        }
        else
        {
            sca = Mathf.MoveTowards(sca, scale, scaleSpeed * Time.deltaTime);
        }

        handTransform.localScale = Vector3.one * sca;
    }
}
