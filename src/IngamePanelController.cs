/*
 * Runs a hold-to-pause button. Pressing starts a 0-to-1 tween that fades the button in and fills
 * its border ring. Releasing early runs the tween back down. When the tween reaches 1, the button
 * group plays its animation and, half a second later, the pause menu manager opens the pause menu.
 * GetCountTween both returns the progress and fires these end-of-tween actions, so every Fade and
 * Fill call can trigger them. Initialize (from Start and Open) and OnDisable clear the opening
 * flag so the button responds again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class IngamePanelController : MonoBehaviour
{
    
    public PauseMenuManager pauseMenuManager;
    #region Editor variables
    [Space(5f)]
    [Header("Buttons")]
    public Animator animator_PauseButtonGroup;

    public Image image_PauseButton;
    private RectTransform rect_PauseButton;
    public Image image_BorderPauseButton;
    private RectTransform rect_BorderPauseButton;
    


    /// <summary>
    /// reverse picks the tween direction. countTween can step past 0 or 1, and readers only ever
    /// see it clamped.
    /// </summary>
    private bool reverse;
    private float countTween;

    
    //Timers
    [Space(5f)]
    [Header("General")]
    public float delayFullyActivation = 2.0f;
    public float delayCancellation = 1.0f;

    public float initialScale_PauseButton = 0.25f;
    public float finalScale_PauseButton = 0.5f;

    public float initialAlpha_PauseButton = 0.5f;
    public float finalAlpha_PauseButton = 1.0f;

    public float initialScale_BorderPauseButton = 0.5f;
    public float finalScale_BorderPauseButton = 0.25f;

    public float initialAlpha_BorderPauseButton = 0.5f;
    public float finalAlpha_BorderPauseButton = 1.0f;

    //States
    private bool animationPauseButtonPlaying = false;
    
    private bool openingPauseMenu = false;
    #endregion


    #region Main
    // Use this for initialization
    void Start()
    {
        rect_BorderPauseButton = image_BorderPauseButton.GetComponent<RectTransform>();
        rect_PauseButton = image_PauseButton.GetComponent<RectTransform>();

        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        if(openingPauseMenu)
            return;

        if (animationPauseButtonPlaying)
        {
            // Unscaled time keeps the hold counting even when the time scale is 0. With
            // delayFullyActivation 2, a full charge takes a 2 s hold; releasing at 0.6 with
            // delayCancellation 1 drains it in 0.6 s.
            if (!reverse)
                countTween += Time.unscaledDeltaTime / delayFullyActivation;
            else 
                countTween -= Time.unscaledDeltaTime / delayCancellation;

            // Each of these calls reads GetCountTween, so reaching the empty end can run the reset
            // several times in one frame; the full end starts the open sequence only once.
            Fade(image_PauseButton, initialAlpha_PauseButton, finalAlpha_PauseButton);
            Fade(image_BorderPauseButton, initialAlpha_BorderPauseButton, finalAlpha_BorderPauseButton);
            Fill(image_BorderPauseButton, 0.00f, 1.00f);

            // The border's scale is not tweened: while playing it stays at the final value, and
            // ResetButton restores the initial one.
            rect_BorderPauseButton.localScale = Vector3.one * finalScale_BorderPauseButton;
        }
    }

    // Hiding the panel stops the open sequence's coroutine, so the button answers again once shown.
    void OnDisable()
    {
        openingPauseMenu = false;
    }
    #endregion


    #region Animations Helpers
    private void Fill(Image image, float initialFillAmount, float finalFillAmount)
    {
        // Linear blend, for example from 0 to 1 at progress 0.4 gives a fill of 0.4.
        image.fillAmount = initialFillAmount + (finalFillAmount - initialFillAmount) * GetCountTween();
    }
    private void Scale(RectTransform rect, float initialScale, float targetScale)
    {
        rect.localScale = Vector3.one * (initialScale + (targetScale - initialScale) * GetCountTween());
    }
    private void Scale(RectTransform rect, AnimationCurve curve)
    {
        rect.localScale = Vector3.one * curve.Evaluate(GetCountTween());
    }
    private void Fade(Image image, float initialAlpha, float targetAlpha)
    {
        Color tempColor = image.color;
        // With alphas 0.5 to 1 and progress 0.5, the alpha becomes 0.75.
        tempColor.a = initialAlpha + (targetAlpha - initialAlpha) * GetCountTween();
        image.color = tempColor;
    }
    private void PlayAnim(Animator animator, string stateName)
    {
        animator.Play(stateName);
    }
    #endregion


    #region Animation Pause Button
    private float GetPercentProgress()
    {
        float colorFactor = 0;
        if (1.0f <= colorFactor)
        {
            StopAnimationPauseButton();
            colorFactor = 1.00f;
        }
        
        return colorFactor;
    }
    #endregion


    #region UI Pause Button
    private void PlayAnimationPauseButton(bool reverse = false)
    {
        this.reverse = reverse;
        // Progress restarts only when idle, so a release mid-press reverses from the current value
        // instead of jumping to 1.
        if (!IsPlaying())
            if (!reverse)
                countTween = 0;
            else
                countTween = 1;

        animationPauseButtonPlaying = true;
    }
    private void StopAnimationPauseButton()
    {
        animationPauseButtonPlaying = false;
    }
    private bool IsPlaying()
    {
        return animationPauseButtonPlaying;
    }
    /// <summary>
    /// When the tween is full, this starts the open sequence once, guarded by openingPauseMenu.
    /// When it drops below 0, it stops the tween and restores the initial look.
    /// </summary>
    private float GetCountTween()
    {
        if (1.00f <= countTween && !openingPauseMenu)
        {
            // Setting the flag first makes Update, press and release return early until Initialize
            // or OnDisable clears it.
            openingPauseMenu = true;
            StopAnimationPauseButton();
            PlayAnim(animator_PauseButtonGroup, "PauseButton_Play");
            StartCoroutine(OpenPauseMenuDelayed());
        }
        else if (countTween < 0)
        {
            StopAnimationPauseButton();
            ResetButton();
        }
            
        return Mathf.Clamp(countTween, 0.00f, 1.00f);

    }
    private void ResetButton()
    {
        Color tempColor = image_PauseButton.color;
        tempColor.a = initialAlpha_PauseButton;
        image_PauseButton.color = tempColor;

        tempColor = image_BorderPauseButton.color;
        tempColor.a = initialAlpha_BorderPauseButton;
        image_BorderPauseButton.color = tempColor;

        // Fetching the references here means the reset does not depend on Start having run before
        // Open.
        rect_PauseButton = image_PauseButton.GetComponent<RectTransform>();
        rect_BorderPauseButton = image_BorderPauseButton.GetComponent<RectTransform>();

        rect_PauseButton.localScale = Vector3.one * initialScale_PauseButton;
        rect_BorderPauseButton.localScale = Vector3.one * initialScale_BorderPauseButton;

    }
    public void OnPressPauseButton()
    {
        if(openingPauseMenu)
            return;

        PlayAnimationPauseButton();
        // The pause button jumps straight to its final scale on press rather than tweening.
        rect_PauseButton.localScale = Vector3.one * finalScale_PauseButton;
    }
    public void OnReleasePauseButton()
    {
        if(openingPauseMenu)
            return;

        // A release only reverses a tween that is still running. After a finish or reset it does
        // nothing.
        if (IsPlaying())
            PlayAnimationPauseButton(reverse: true);
    }
    IEnumerator OpenPauseMenuDelayed()
    {
        // The half-second wait gives the play animation time to show before the menu opens.
        yield return new WaitForSeconds(0.50f);
        pauseMenuManager.OpenPauseMenu();
    }
    #endregion

    #region Call by pause menu manager
    /// <summary>
    /// Called after the panel is reactivated on leaving the pause menu; it clears both flags and
    /// restores the initial look.
    /// </summary>
    public void Open()
    {
        Initialize();
    }
    void Initialize()
    {
        //Fields
        animationPauseButtonPlaying = false;
        openingPauseMenu = false;

        ResetButton();
    }
    #endregion
}
