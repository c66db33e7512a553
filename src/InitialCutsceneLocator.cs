using UnityEngine;

public class InitialCutsceneLocator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;

		// A 50-unit yellow cube marks the spot in the scene view only; it does nothing at runtime.
		Gizmos.DrawWireCube (transform.position, Vector3.one * 50.0f);

	}

}
