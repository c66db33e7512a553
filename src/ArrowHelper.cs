/*
 * Fades a set of arrow images in and then out as a one-shot hint. Activate starts a visible phase
 * in which alpha rises. After TutorialController's delayArrowVisible it switches to an invisible
 * phase in which alpha falls, and reaching zero deactivates it. The first image gets the full
 * alpha and each later image half of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowHelper : MonoBehaviour
{
    public enum Type { Horizontal, Vertical}
    public Type type;
    public Image[] images;
    private float alpha;
    private bool actived;
    private bool isVisible;
    private float alphaSpeed = 1f;
    private bool forward = true;
    private float delay = -1f;
    private float lastTimeChange = -1f;

    /// <summary>
    /// Hides every image on enable so nothing shows before Activate drives the fade.
    /// </summary>
    void OnEnable()
    {
        for(int i = 0; i < images.Length; i++)
        {
            Color c = images[i].color;
            c.a = 0f;
            images[i].color = c;
        }
    }

    void Update()
    {
        if (actived)
        {
            if (isVisible)
            {
                // Once delayArrowVisible seconds have passed since Activate, flips to the
                // fading-out phase and restarts the timer.
                if (lastTimeChange + TutorialController.instance.delayArrowVisible < Time.time)
                {
                    lastTimeChange = Time.time;
                    isVisible = false;
                }
                else
                {
                    // With alphaSpeed 1 the alpha rises 1 per second, so a full fade-in takes one
                    // second.
                    alpha = Mathf.MoveTowards(alpha, 1f, alphaSpeed * Time.deltaTime);
                }
                
            }
            else
            {
                if (lastTimeChange + TutorialController.instance.delayArrowInvisible < Time.time)
                {
                  
                }
                else
                {
                    alpha = Mathf.MoveTowards(alpha, 0f, alphaSpeed * Time.deltaTime);
                }
            }

            alpha = Mathf.Clamp(alpha, 0f, 1f);

            for (int i = 0; i < images.Length; i++)
            {
                Color c = images[i].color;

                // Images after the first are drawn at half strength, so an alpha of 0.8 gives 0.8
                // and 0.4.
                if(i > 0)
                {
                    c.a = alpha / 2f;
                }
                else
                {
                    c.a = alpha;
                }
                images[i].color = c;
            }


            // Runs after the colours are written, so the images are left fully transparent when it
            // stops.
            if (alpha <= 0f)
            {
               
                Deactivate();
            }
        }
    }

    public void Activate()
    {
        alpha = 0f;
        forward = true;
        actived = true;
        lastTimeChange = Time.time;
        isVisible = true;
    }

    public void Deactivate()
    {
        actived = false;
    }
}
