/*
 * Keeps this object unrotated at the motor's position plus offset, or plus carOffset while inCar.
 */
using UnityEngine;

public class ArtieImageController : MonoBehaviour {

	public Transform motor;
	public Vector3 offset;
	public bool inCar;
	public Vector3 carOffset = new Vector3(0, 1000, 0);

	void Awake () {
	
	}
	
	void Update () {
		if(!inCar)
			transform.position = motor.transform.position+offset;
		else
			transform.position = motor.transform.position+carOffset;
		transform.rotation = Quaternion.identity;
	}
}
