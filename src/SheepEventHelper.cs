/*
 * Holds event hooks for a sheep: StartRun requests two animator states in turn, and PlaySound
 * plays the sheep2 one-shot.
 */
using UnityEngine;

public class SheepEventHelper : MonoBehaviour
{
	public void StartRun()
	{
		this.animator.Play("run_away");
		this.animator.Play("run");
	}

	public void PlaySound()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.sheep2, 1f);
	}

	public void PlaySoundIdle()
	{
	}

	public Animator animator;

	public AudioSource audioSource;
}
