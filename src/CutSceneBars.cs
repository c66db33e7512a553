/*
 * Slides letterbox bars in and out for cut scenes. SetState asks for a direction, and Update then
 * moves transitionTime between 0 and 1 at transitionSpeed per second. MoveBars maps that value
 * onto the bar offsets, and barsOut flips when an end is reached. ToggleBars jumps straight to
 * either end without changing the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutSceneController : MonoBehaviour
{
    /// <summary>
    /// At 5 per second, a full slide takes 0.2 seconds.
    /// </summary>
    float transitionSpeed = 5.0f;

    float barSize = 80;

    public RectTransform topBar;
    public RectTransform bottomBar;

    public static CutSceneController instance;

    public bool barsOut;
    public bool barsTransitioning;

    float transitionTime;

    Rect tempTopRect;
    Rect tempBottomRect;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The direction comes from barsOut: true slides toward 0, false toward 1. The flag flips
        // only when the end is reached.
        if (barsTransitioning)
        {
            if (barsOut)
            {
                transitionTime = Mathf.Clamp(transitionTime - transitionSpeed * Time.deltaTime,0,1);
                MoveBars(transitionTime);
                if (transitionTime <= 0)
                {
                    barsTransitioning = false;
                    barsOut = false;
                }
            }
            else
            {
                transitionTime = Mathf.Clamp(transitionTime + transitionSpeed * Time.deltaTime,0,1);
                MoveBars(transitionTime);
                if (transitionTime >= 1)
                {
                    barsTransitioning = false;
                    barsOut = true;
                }
            }
        }
    }

    /// <summary>
    /// During a slide this still reports the starting side, not the target.
    /// </summary>
    public bool BarsActive()
    {
        return barsOut;
    }

    public void ToggleBars(bool active)
    {
        if (active)
        {
            MoveBars(1);
        }
        else
        {
            MoveBars(0);
        }
    }

    /// <summary>
    /// At 0 the top bar's offsets are 0 and 80 and the bottom bar's are -80 and 0, shifted outward
    /// by barSize. At 1 they become -80 and 0, and 0 and 80. Example: at 0.5 the top bar's
    /// offsetMin.y is -40 and its offsetMax.y is 40.
    /// </summary>
    void MoveBars(float barLerpPosition)
    {
        topBar.offsetMin = new Vector2(topBar.offsetMin.x, Mathf.Lerp(0, -barSize, barLerpPosition));
        topBar.offsetMax = new Vector2(topBar.offsetMax.x, Mathf.Lerp(barSize, 0, barLerpPosition));

        bottomBar.offsetMin = new Vector2(bottomBar.offsetMin.x, Mathf.Lerp(-barSize, 0, barLerpPosition));
        bottomBar.offsetMax = new Vector2(bottomBar.offsetMax.x, Mathf.Lerp(0, barSize, barLerpPosition));
    }

    /// <summary>
    /// Because Update's direction depends on barsOut, a reversal mid-slide flips barsOut and
    /// continues from the current position. Example: bars sliding out (barsOut false) with
    /// SetState(false) set barsOut true, so they slide back toward 0. A request that matches the
    /// current state or direction returns without change.
    /// </summary>
    public void SetState(bool active)
    {
        if (!active)
        {
            if (barsTransitioning == true)
            {
                if (barsOut == true)
                {
                    return;
                }
                else
                {
                    barsOut = true;
                    return;
                }
            }
            else
            {
                if (barsOut == true)
                {
                    barsTransitioning = true;
                    return;
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            if (barsTransitioning == true)
            {
                if (barsOut == true)
                {
                    barsOut = false;
                    return;
                }
                else
                {
                    return;
                }

            }
            else
            {
                if (barsOut == true)
                {
                    return;
                }
                else
                {
                    barsTransitioning = true;
                    return;
                }
            }
        }
    }
}
