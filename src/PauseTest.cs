/*
 * Sets the global time scale every frame: 0 while paused, else 1.
 */
using UnityEngine;

public class PauseTest : MonoBehaviour {

	public bool paused;

	void Update() {
	
		if (paused) {

			Time.timeScale = 0f;

		}
		else {
		
			Time.timeScale = 1f;

		}
	}


	public void click() {
	
		Debug.Log ("Blah");

	}
}
