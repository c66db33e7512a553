/*
 * Keeps a static instance that is cleared on destroy; ReActivateEndScene unpauses the PlayAnimator
 * and passes true to the speech bubble's SetState.
 */
using UnityEngine;

public class EndSceneResumeFromDrawHelper : MonoBehaviour {

	public static EndSceneResumeFromDrawHelper instance;

	public PlayAnimator pa;
	public SpeechBubbleController sbc;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}
	
	public void ReActivateEndScene()
	{
		pa.UnPause ();
		sbc.SetState (true);
	}

}
