using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public enum CarouselState
{
    StartUp,
    Transitioning,
    Waiting
};

/// <summary>
/// Slides between two Image components in turn: the visible one moves left by one width while the
/// other enters from the right.
/// </summary>
public class UICarousel : MonoBehaviour
{
    public List<Sprite> carouselImages;
    public float transitionTime = 1f;
    public float delayTillTransition = 2f;

	private float timer;
	private CarouselState currentState;
    private int currentImage;

	public Image image1;
	public Image image2;

	private RectTransform image1Rect;
	private RectTransform image2Rect;
	private float imageWidth;

	private bool image1Active = true;

    /// <summary>
    /// Offsets of one image width, measured at Awake; resizing afterwards does not update them.
    /// </summary>
    private Vector2 right;
    private Vector2 left;

	// Use this for initialization
	void Awake () 
	{
		image1Rect = image1.GetComponent<RectTransform> ();
		image2Rect = image2.GetComponent<RectTransform> ();
		imageWidth = image1Rect.rect.width;

        right = new Vector2(imageWidth, 0);
        left = new Vector2(-imageWidth, 0);
	}

    // Bugfix for transitioning
    void OnEnable()
    {
        // Every re-enable restarts from the first two images, so a slide that was interrupted
        // cannot resume halfway.
        this.currentState = CarouselState.StartUp;
    }
	
	// Update is called once per frame
	void Update () 
	{	
		switch (currentState)
		{
		case CarouselState.StartUp :
                // Needs at least two sprites, because index 1 is read.
                SetReadyAtStart();
			break;
		case CarouselState.Waiting :
                Wait();
			break;
		case CarouselState.Transitioning :
                Transition(); 
			break;
		}
	}

    /// <summary>
    /// Changes the current state to waiting and sets the values at the start.
    /// </summary>
    private void SetReadyAtStart()
    {
        timer = 0;
        currentState = CarouselState.Waiting;
        image1Active = true;

        // Set the first image which will be out in the first transition
        image1.sprite = carouselImages[0];
        image1Rect.offsetMax = Vector2.zero;
        image1Rect.offsetMin = Vector2.zero;

        // Set the second image which will be in in the first transition
        image2.sprite = carouselImages[1];
        image2Rect.offsetMax = right;
        image2Rect.offsetMin = right;

        // Set the current image and note that the next image in the list will be set to first image in 2rd transition
        currentImage = 1;
    }

    /// <summary>
    /// Waits a designated amount of seconds, delayTillTransition, before setting the state to transitioning.
    /// </summary>
    private void Wait()
    {
        timer += Time.deltaTime;
        // Change the state to Transitioning once the wait is over
        if (timer > delayTillTransition)
        {
            timer = 0;
            currentState = CarouselState.Transitioning;
        }
    }

    private void Transition()
    {
        // timer runs from 0 to 1 over transitionTime seconds, and Lerp clamps any overshoot.
        timer += (Time.deltaTime / transitionTime);
            
        if (image1Active)
        {
            image1Rect.offsetMax = Vector2.Lerp(Vector2.zero, left, timer);
            image1Rect.offsetMin = Vector2.Lerp(Vector2.zero, left, timer);

            image2Rect.offsetMax = Vector2.Lerp(right, Vector2.zero, timer);
            image2Rect.offsetMin = Vector2.Lerp(right, Vector2.zero, timer);
        }
        else
        {
            image2Rect.offsetMax = Vector2.Lerp(Vector2.zero, left, timer);
            image2Rect.offsetMin = Vector2.Lerp(Vector2.zero, left, timer);

            image1Rect.offsetMax = Vector2.Lerp(right, Vector2.zero, timer);
            image1Rect.offsetMin = Vector2.Lerp(right, Vector2.zero, timer);
        }

        // Reset both images with the next image in the image list and set the timer back to 0
        if (timer >= 1)
        {
            // Wraps around: with 3 images the order runs 1, 2, 0, 1…
            if (currentImage+1 < carouselImages.Count)
                currentImage++;
            else
                currentImage = 0;

            // The image that just slid out is parked on the right with the next sprite, ready to
            // come in next time.
            if (image1Active)
            {
                image1Rect.offsetMax = right;
                image1Rect.offsetMin = right;
                image1.sprite = carouselImages[currentImage];
            }
            else
            {
                image2Rect.offsetMax = right;
                image2Rect.offsetMin = right;
                image2.sprite = carouselImages[currentImage];
            }

            timer = 0;
            currentState = CarouselState.Waiting;
            image1Active = !image1Active;
        }
    }
}
