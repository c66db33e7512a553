using UnityEngine;

public class CameraControl : MonoBehaviour {

	/// <summary>
	/// Units per second, since Update multiplies by Time.deltaTime.
	/// </summary>
	float speed = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton (0)) {
			this.transform.position += this.transform.right * Time.deltaTime * speed;
		}
		// Both buttons held cancel out, so the camera stays put.
		if (Input.GetMouseButton (1)) {
			this.transform.position -= this.transform.right * Time.deltaTime * speed;
		}
	}
}
