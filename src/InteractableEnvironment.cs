using UnityEngine;

/// <summary>
/// Holds an Animator field that no shown code assigns.
/// </summary>
public class InteractableEnvironment : MonoBehaviour
{
	Animator animator;

    // Start is called before the first frame update
    void Start()
    {
    }

}
