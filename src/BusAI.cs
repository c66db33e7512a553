/*
 * Plays the LoadAndMove animation when activated; deactivating does nothing.
 */
using UnityEngine;

public class BusAI : BaseAI
{
	public Animator animator;
	public override void SetAIActive(bool active)
	{
		if(active)
		{
			animator.Play("LoadAndMove");
		}
	}
}
