/*
 * Starts the "fly" animation at a random normalized time between 0 and 1.
 */
using UnityEngine;

public class EndButterfly : MonoBehaviour {

	void Start () {
        GetComponent<Animator>().Play("fly", 0, Random.Range(0f, 1f));
	}

}
