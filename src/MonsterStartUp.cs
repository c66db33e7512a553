/*
 * Calls StopPlayback on this object's Animator once at start, leaving recorder playback mode.
 */
using UnityEngine;

public class MonsterStartUp : MonoBehaviour {

    void Start()
    {
        GetComponent<Animator>().StopPlayback();
    }
	
}
