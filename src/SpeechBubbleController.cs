using UnityEngine;
using UnityEngine.Events;

public class SpeechBubbleController : MonoBehaviour
{
	public Animator animatorDraw;
	public ShapesObjectData connectedShape;
    public Animator animatorRedraw;
    public Animator animatorPaywall;

	/// <summary>
	/// All three animators share this bool parameter, so each controller must define "active".
	/// </summary>
	string parameterString = "active";

	public UnityEvent onClick = new UnityEvent();

    // Start is called before the first frame update
    void Start()
    {
		// Falls back to this object's Animator when none is assigned. The redraw and paywall
		// animators have no fallback and must be set in the inspector.
		if(animatorDraw == null) {
			animatorDraw = GetComponent<Animator>();
		}
    }


	// Activate and deactivate state of the speech bubble
	public void SetState(bool setActive)
	{
		// if is active and must be deactivated
		if (animatorDraw.GetBool(parameterString) && !setActive)
		{
			// Writes the parameter only when it actually changes, so calling this every frame does
			// not retrigger transitions.
			animatorDraw.SetBool(parameterString, setActive);
		}
        // if is not active and must be activated
		else if (!animatorDraw.GetBool(parameterString) && setActive)
		{
			animatorDraw.SetBool(parameterString, setActive);
		}
	}

	public void SetStatePayWall(bool setActive)
    {
        // if is active and must be deactivated
		if (animatorPaywall.GetBool(parameterString) && !setActive)
		{
			animatorPaywall.SetBool(parameterString, setActive);
		}
        // if is not active and must be activated
		else if (!animatorPaywall.GetBool(parameterString) && setActive)
		{
			animatorPaywall.SetBool(parameterString, setActive);
		}
    }

	public void SetStateReDraw(bool setActive)
    {
        // if is active and must be deactivated
		if (animatorRedraw.GetBool(parameterString) && !setActive)
		{
			animatorRedraw.SetBool(parameterString, setActive);
		}
        // if is not active and must be activated
		else if (!animatorRedraw.GetBool(parameterString) && setActive)
		{
			animatorRedraw.SetBool(parameterString, setActive);
		}
    }

	public bool IsActive()
    {
		return animatorDraw.GetBool(parameterString);
    }

    public bool IsActiveReDraw ()
    {
		return animatorRedraw.GetBool(parameterString);
    }

    public void OnClick()
	{
		onClick.Invoke();
	}

}
