/*
 * Publishes this object's world y as a static height, refreshed every frame.
 */
using UnityEngine;

public class HorizonPosition : MonoBehaviour {
	public static float height;

	void Awake ()
	{
		height = this.transform.position.y;
	}

	void Update ()
	{
		height = this.transform.position.y;
	}
}
