/*
 * Plays blow_happy once, on the first frame the attached shape reports being drawn; the playing
 * flag stops repeats.
 */
using UnityEngine;

public class WindmillCloud : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (this.attachedShape.alreadyDrawn && !this.playing)
		{
			this.animator.Play("blow_happy");
			this.playing = true;
		}
	}

	public ShapesObjectData attachedShape;

	public Animator animator;

	private bool playing;
}
