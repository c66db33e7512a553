/*
 * Exposes the most recently awakened instance through the static field and writes a log message on
 * Awake.
 */
using UnityEngine;

public class PencilController : MonoBehaviour {

    public static PencilController instance;

	// Use this for initialization
	void Awake () {
        instance = this;

        Debug.logger.Log(LogType.Log, "Hello", "somehting");
    }
}
