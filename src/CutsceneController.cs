using UnityEngine;

public class CutsceneController : MonoBehaviour {
	[Range(0,1)]
	public float verticalEffectValue;
	public float maxEffect = 0.5f;
	Camera thisCamera;
	Rect cameraRect;
	public bool active;
	float lerpTime;
	bool goUp = true;

	// Use this for initialization
	void Start () {
		thisCamera = GetComponent<Camera> ();
		cameraRect = thisCamera.rect;
	}
	
	// Update is called once per frame
	void Update () {
		// Ping-pongs lerpTime between 0 and 1 at one unit per second, so the viewport squeezes and
		// restores over two seconds per cycle.
		if (active) {
			if (lerpTime == 1f)
				goUp = false;

			if (lerpTime == 0f)
				goUp = true;

			if (goUp)
				lerpTime = Mathf.Clamp (lerpTime += Time.deltaTime, 0f, 1f);

			else
				lerpTime = Mathf.Clamp (lerpTime -= Time.deltaTime, 0f, 1f);
			cameraRect.height = Mathf.Lerp (1f, maxEffect, lerpTime);
			// Centres the shrunken viewport vertically; e.g. height 0.5 gives y 0.25.
			cameraRect.y = (1f - cameraRect.height) / 2.0f;
			thisCamera.rect = cameraRect;
		}
	}
}
