using UnityEngine;

/// <summary>
/// Starts the celebrate animation as soon as the crowd object begins.
/// </summary>
public class CrowdCelebrate : MonoBehaviour {

    public Animator animator;

	// Use this for initialization
	void Start () {
        animator.Play("celebrate");
	}
}
