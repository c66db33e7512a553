/*
 * While running, scrolls every child of each mountain group to the left. Any child that passes
 * offScreenOffset beyond the camera's left edge is wrapped back to the right. Start records the
 * position of the mountain with the greatest x as the respawn point. Awake publishes the component
 * through the static instance field.
 */
using UnityEngine;
using System.Collections.Generic;

public class MountainScroller : MonoBehaviour {

    public bool running;

    public float LoopSpeed = -15f;
    private float offScreenOffset = 10f;
    private Vector3 respawnPos = Vector3.zero;
    private Vector3 mountainkDisplacement = Vector3.zero;

    public List<Transform> mountains;

    public static MountainScroller instance;

	// Use this for initialization
	void Awake () {
        instance = this;
	}

    void Start()
    {
        foreach (Transform t in mountains)
        {
            foreach (Transform mountain in t.transform)
            {
                // A zero vector counts as "not yet set", so the first mountain seen always seeds
                // the search for the largest x.
                if (respawnPos == Vector3.zero || respawnPos.x < mountain.position.x) respawnPos = mountain.position;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (running)
        {
            mountainkDisplacement.x = LoopSpeed * Time.deltaTime;

            foreach (Transform t in mountains)
            {
                foreach (Transform mountain in t.transform)
                {
                    mountain.position += mountainkDisplacement;
                    if (mountain.position.x < Camera.main.ScreenToWorldPoint(Vector3.zero).x - offScreenOffset)
                    {
                        // The new x is the respawn x plus the distance past the left edge. For
                        // example, with the edge at -20 and a mountain at -30.2, it lands 10.2 to
                        // the right of the respawn point.
                        mountain.position = new Vector3(
                            respawnPos.x + (Camera.main.ScreenToWorldPoint(Vector3.zero).x - mountain.position.x), mountain.position.y, mountain.position.z);

                    }
                }
            }
        }
	}
}
