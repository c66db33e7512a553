/*
 * Publishes this object's Transform in a static field during Awake; the last Awake wins.
 */
using UnityEngine;

public class TractorPosition : MonoBehaviour {
	public static Transform tractorPos;

	void Awake () {
		tractorPos = transform;
	}
	
}
