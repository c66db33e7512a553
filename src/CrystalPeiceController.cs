/*
 * Drives one crystal's collection animation as a state machine that Update runs while
 * isTransitioning is set. EarntCrystal starts it unless the crystal is already collected, a flag
 * loaded from its saved CrystalState in Start. The piece snaps to markerNPC and plays its activate
 * animation. After NextState is called, it eases to the on-screen crystal display, where it lights
 * the matching piece and plays the effects. Each state's entry work runs once, guarded by
 * comparing currentState with lastState.
 */
using UnityEngine;



public class CrystalPeiceController : MonoBehaviour
{
    /// <summary>
    /// Defaults to Start, so the first transitioning frame enters UpdateStart; an Off value is
    /// passed straight on through NextState.
    /// </summary>
    public CrystalTransitionState currentState = CrystalTransitionState.Start;

    RectTransform crystalPeice;

    Vector3 startPos, endPos;
    public bool isTransitioning = false;

    public float transitionSpeed = 5f;
    float transitionTime;

    public Transform markerNPC;

    /// <summary>
    /// Set to Off in Start so that it differs from the initial state, which makes the first
    /// UpdateStart call run its entry block.
    /// </summary>
    CrystalTransitionState lastState;

    public Animator animator;

    public ShapesObjectData connectedShape;
    public bool crystalCollected = false;

    public GameObject completeParticleEffect;

    public CutSceneFarmHelper csfh;

    // Use this for initialization
    void Start()
    {
        CrystalState loadCrystal = SaveLoadManager.instance.LoadCrystal(connectedShape.shapeID);

        if (loadCrystal != null)
        {
            crystalCollected = loadCrystal.collectedCrystal;
        }

        crystalPeice = GetComponent<RectTransform>();

        lastState = CrystalTransitionState.Off;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTransitioning)
        {
            switch (currentState)
            {
                case CrystalTransitionState.Off:
                    NextState();
                    break;
                case CrystalTransitionState.Start:
                    UpdateStart();
                    break;
                case CrystalTransitionState.MoveToArtie:
                    UpdateMoveToArtie();
                    break;
                case CrystalTransitionState.MoveToMap:
                    UpdateMoveToMap();
                    break;
                case CrystalTransitionState.End:
                    UpdateEnd();
                    break;
            }
        }
    }

    public void EarntCrystal()
    {
        if (!crystalCollected)
        {
            isTransitioning = true;
        }
    }

    void UpdateStart()
    {
        // UpdateStart never calls NextState, so the piece waits at the marker until NextState is
        // invoked; from Start it goes to MoveToMap, not MoveToArtie.
        if (lastState != currentState)
        {
            //Change state to active

            crystalPeice.transform.position = markerNPC.position;
            lastState = currentState;

            animator.Play("activate");
        }

    }

    void UpdateMoveToArtie()
    {
        if (lastState != currentState)
        {
            lastState = currentState;
            transitionTime = 0;
            startPos = crystalPeice.position;
            endPos = ArtieMotorController.instance.crystalMarker.transform.position;
        }

        TransitionCrystal();
    }

    void UpdateMoveToMap()
    {
        if (lastState != currentState)
        {
            lastState = currentState;
            transitionTime = 0;
            startPos = crystalPeice.position;
            // Converts the crystal display's RectTransform position with the main camera's
            // ScreenToWorldPoint and zeroes z so the lerp stays in the 2D plane.
            endPos = Camera.main.ScreenToWorldPoint(CrystalMainController.instance.GetComponent<RectTransform>().position);
            endPos.z = 0;
        }


        TransitionCrystal();
    }

    void UpdateEnd()
    {
        // isTransitioning stays true, so UpdateEnd runs every frame after arrival; this guard
        // limits the effects to the first frame, and crystalCollected is not saved here.
        if (lastState != currentState)
        {
            lastState = currentState;
            //clear artie

            animator.Play("idle_off");

            ArtieAnimationController.instance.isWaitingToCollectCrystal = false;

            completeParticleEffect.SetActive(true);

            CrystalMainController.instance.ActivateCrystalPiece(connectedShape.shapeID);

            crystalCollected = true;
            BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.crystalAtDestinationSFX, 1f);

            if(csfh != null){
                csfh.CrystalComplete();
            }
        }
    }

    void TransitionCrystal()
    {
        // Progress advances by speed over distance, so transitionSpeed is in world units per
        // second: a 10-unit trip at speed 5 takes 2 seconds. A zero distance divides to infinity,
        // and the clamp turns that into an instant finish.
        transitionTime = Mathf.Clamp(transitionTime + Time.deltaTime * transitionSpeed / Mathf.Abs(Vector3.Distance(startPos, endPos)), 0, 1);
        // Sine easing slows the end of the move: at half the time the piece has covered sin(45°),
        // about 71% of the way.
        crystalPeice.transform.position = Vector3.Lerp(startPos, endPos, Mathf.Sin(transitionTime * Mathf.PI / 2));

        if (transitionTime >= 1f)
        {
            NextState();
        }
    }


    public void NextState()
    {
        switch (currentState)
        {
            case CrystalTransitionState.Off:
                currentState = CrystalTransitionState.Start;
                break;
            case CrystalTransitionState.Start:
                currentState = CrystalTransitionState.MoveToMap;
                break;
            case CrystalTransitionState.MoveToArtie:
                currentState = CrystalTransitionState.MoveToMap;
                break;
            case CrystalTransitionState.MoveToMap:
                currentState = CrystalTransitionState.End;
                break;
            case CrystalTransitionState.End:

                break;
        }



    }


}

public class CrystalState{
    public bool collectedCrystal;
    public int shapeID;
}
