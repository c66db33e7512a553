/*
 * Colors a dot's sprites and scales the dot by its visual type; only corner dots show the outer
 * ring.
 */
using UnityEngine;

public class DrawingDot : MonoBehaviour
{
    public enum VisualType
    {
        CORNER,
        BIG,
        SMALL,
    }

    public VisualType   visualType;

    public  SpriteRenderer  circle;
    public  SpriteRenderer  circumference;
    public Animator dotAnimator;
    
    /// <summary>
    /// Zero until SetDotSizes runs, so calling Initialize first scales the dot to zero.
    /// </summary>
    private float baseSize;

    public float smallDot = 0.6f;
    public float bigDot = 1.0f;
    public float cornerDot = 1.3f;

    /// <summary>
    /// Scale is baseSize times the type factor times DrawingManager.GetBigScreenVariation().
    /// Example: baseSize 0.5, CORNER 1.3 and a factor of 1.0 give 0.65. The switch reads the
    /// parameter, not the visualType field, which is left unchanged.
    /// </summary>
    public void Initialize(VisualType visualType, Color color, float screenPercentBetweenDots)
    {
		circle.color = color;
		circumference.color = color;

		// Resets the animator's own scale before the root transform is scaled.
		dotAnimator.transform.localScale = Vector3.one;

		float factorPercentageScreen = DrawingManager.GetBigScreenVariation();

		switch(visualType)
        {
            case VisualType.BIG:
				circumference.enabled = false;
				this.transform.localScale = Vector3.one * baseSize * bigDot * factorPercentageScreen;
				break;

            case VisualType.SMALL:
				circumference.enabled = false;
				this.transform.localScale = Vector3.one * baseSize * smallDot * factorPercentageScreen;
				break;

            case VisualType.CORNER:
				circumference.enabled = true;
				this.transform.localScale = Vector3.one * baseSize * cornerDot * factorPercentageScreen;
				break;
        }
    }

    public void SetDotSizes(float smallDot, float bigDot, float cornerDot, float baseSize)
    {
        this.smallDot = smallDot;
        this.bigDot = bigDot;
        this.cornerDot = cornerDot;
        this.baseSize = baseSize;
    }

	/// <summary>
	/// Plays the Animator state named DotAnimation.
	/// </summary>
	public void PlayAnim()
    {
		dotAnimator.Play("DotAnimation");
	}
}
