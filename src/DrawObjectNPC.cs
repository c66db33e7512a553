/*
 * Drives an NPC's animator through a small state machine that follows whether its shape has been
 * drawn. Start picks neutral or negative. Update switches to icecream once the icecream shape is
 * drawn, and otherwise returns to neutral after a delay. Celebrate, Scare and
 * ScareAfterObjectDrawn each start Delay, which measures the new clip and schedules
 * StartNextStateTimer to choose the follow-up. Inside this class only PlayState writes
 * currentState, and it restarts the neutral timer on each real change.
 */
using System.Collections;
using UnityEngine;
using ArabicSupport;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D))]
public class DrawObjectNPC : MonoBehaviour {
    #region Variables
    public enum AnimState { negative, celebrate, happy, scared, neutral, icecream }
    public AnimState currentState = AnimState.neutral;
    public ShapesObjectData shapesObject;
    private Animator animator;
    public ShapesObjectData icecreamShape;
    public StaticAudioController sac;

    /// <summary>
    /// Start time of the current state; Update returns to neutral once Time.time passes this plus
    /// delayHappyNeutral, e.g. 5 + 10 means after 15 s.
    /// </summary>
    private float startTimeHappyNeutral = -1;
    public float delayHappyNeutral = 10;
    /// <summary>
    /// Lets the first PlayState in Start go through even though currentState already defaults to
    /// neutral; it is cleared only when shapesObject is set.
    /// </summary>
    private bool onStart = true;

    /// <summary>
    /// Set by the celebration-finished event; the scare in Update needs this and waitingToBeScare
    /// both true, in either order.
    /// </summary>
    private bool artieFinishCelebration;
    private bool waitingToBeScare;
    #endregion Variables

    #region Unity
    private void OnEnable() {
        ArtieAnimationEventHelper.instance.OnFinishCelebration += OnArtieFinishCelebration;
        MonsterPopupManager.Instance.OnShowPopup += Scare;
    }

    private void OnDisable() {
        Unsubscribe();
    }

    private void OnDestroy() {
        Unsubscribe();
    }

    private void Unsubscribe() {
        ArtieAnimationEventHelper.instance.OnFinishCelebration -= OnArtieFinishCelebration;
        MonsterPopupManager.Instance.OnShowPopup -= Scare;
    }

    void Awake() {
        animator = GetComponent<Animator>();
    }

    private void Start() {
        if (shapesObject != null) {
            if (shapesObject.alreadyDrawn) {
                // Hides the first child for this one named object, as Celebrate does too.
                if (this.gameObject.name == "pooper") {
                    transform.GetChild(0).gameObject.SetActive(false);

                }
                PlayState(AnimState.neutral);

                startTimeHappyNeutral = Time.time;
            } else {
                PlayState(AnimState.negative);
            }
            onStart = false;
        }
    }

    private void Update() {
        if (shapesObject != null && shapesObject.alreadyDrawn) {
            // Icecream outranks the neutral timer; calling PlayState each frame is harmless
            // because it returns early when the state is unchanged.
            if (icecreamShape != null && icecreamShape.alreadyDrawn && currentState != AnimState.scared) {
                PlayState(AnimState.icecream);
                if (sac != null && sac.attachedSource.isPlaying) {
                    sac.attachedSource.Stop();
                }
            } else if (((startTimeHappyNeutral + delayHappyNeutral) < Time.time) && currentState != AnimState.scared && currentState != AnimState.celebrate) {
                PlayState(AnimState.neutral);
            }

            // Both flags are cleared before the popup is shown, so the scare sequence runs once
            // per celebration.
            if (artieFinishCelebration && waitingToBeScare) {
                artieFinishCelebration = false;
                waitingToBeScare = false;
                MonsterPopupManager.Instance.ShowMonstePopup();
                ScareAfterObjectDrawn();
            }
        }
    }
    #endregion Unity

    #region Private Methods
    void OnArtieFinishCelebration() {
        artieFinishCelebration = true;
    }
    #endregion Private Methods

    //called when animation has been fully drawn by user
    public void Celebrate() {
        if (this.gameObject.name == "pooper") {
            transform.GetChild(0).gameObject.SetActive(false);

        }
        PlayState(AnimState.celebrate);
        StartCoroutine(Delay());
    }

    public void OnClick() {
        UnityAnalyticsManager.SendEvent(this.gameObject, UnityAnalytics.ID.Click_NPC.ToString(), new Dictionary<string, object>()
        {
            { "Draw NPC Name", this.gameObject.name },
            { "Is Object Drawn", shapesObject.alreadyDrawn }
        });
        // The PlayerPrefs key is per object name, so the first-click event is sent once for each
        // NPC name.
        if (!PlayerPrefsManager.HasKey("FirstNPCObject_" + this.gameObject.name)) {
            PlayerPrefsManager.SetBoolean("FirstNPCObject_" + this.gameObject.name, true);

            UnityAnalyticsManager.SendEvent(this.gameObject, UnityAnalytics.ID.First_Click_NPC.ToString(), new Dictionary<string, object>()
            {
                { "Draw NPC Name", this.gameObject.name },
                { "Is Object Drawn", shapesObject.alreadyDrawn }
            });
        }
        // Analytics are sent for every click, but only a drawn NPC that is not busy celebrating or
        // scared reacts.
        if (!shapesObject.alreadyDrawn) return;
        if (currentState == AnimState.celebrate || currentState == AnimState.scared) return;

        PlayState(AnimState.happy);
        StartCoroutine(GetHappyStateDurationDelayed());

    }

    private IEnumerator GetHappyStateDurationDelayed() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();    // Coroutines always launch at the beggining of the frame.
        yield return new WaitForEndOfFrame();

        // Uses 95% of the happy clip, e.g. a 2 s clip gives 1.9 s, so Update returns to neutral
        // just before it ends. The value stays in place for later neutral timeouts too.
        delayHappyNeutral = animator.GetCurrentAnimatorStateInfo(0).length - (animator.GetCurrentAnimatorStateInfo(0).length / 20);
    }


    public void ScareAfterObjectDrawn() {
        PlayState(AnimState.scared);
        StartCoroutine(Delay());

    }


    public void Scare() {
        if (currentState == AnimState.scared || currentState == AnimState.celebrate) return;
        
        PlayState(AnimState.scared);
        StartCoroutine(Delay());

    }

    private IEnumerator Delay() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();    // Coroutines always launch at the beggining of the frame.
        yield return new WaitForEndOfFrame();    // So we have to wait 2 frame for animator to update its var

        // Reads the clip length only after the animator has switched to the state just played.
        StartCoroutine(StartNextStateTimer(animator.GetCurrentAnimatorStateInfo(0).length));
    }

    //call the next state when the animation is finished
    private IEnumerator StartNextStateTimer(float delay) {
        // Fires 0.1 s before the clip ends. Scared falls back to neutral or negative depending on
        // the drawing (neutral without a shape object, as it starts). Celebrate only flags
        // readiness for the scare in Update.
        yield return new WaitForSeconds(delay - 0.1f);
        // If the state changed during the wait, for example to icecream, neither branch applies
        // and nothing happens.
        if (currentState == AnimState.scared) {
            if (shapesObject == null || shapesObject.alreadyDrawn) {
                PlayState(AnimState.neutral);
            } else {
                PlayState(AnimState.negative);
            }
        } else if (currentState == AnimState.celebrate) {
            waitingToBeScare = true;
        }

    }


    private void PlayState(AnimState state) {
        // A repeated request keeps the running clip and the timer; after startup, only a different
        // state replays.
        if (currentState == state && !onStart) return;

        startTimeHappyNeutral = Time.time;
        currentState = state;

        if (animator != null) {
            // Enum names must match the Animator state names exactly.
            animator.Play(state.ToString());
        } else {
            // Falls back to looking up the Animator when the cached one is null, such as before
            // Awake has run.
            this.GetComponent<Animator>().Play(state.ToString());
        }
    }
}
