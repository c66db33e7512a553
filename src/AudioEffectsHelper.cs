/*
 * Gives parameterless public hooks that each play one clip as a one-shot at full volume scale
 * through the BackgroundAmbienceController singleton, so callers need no clip references of their
 * own; that singleton must exist before any hook runs.
 */
using UnityEngine;

public class AudioEffectsHelper : MonoBehaviour
{
	public void PlayBubbleTap()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.bubbleTapSFX, 1f);
	}

	public void PlayBubbleAppear()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.bubbleAppearSFX, 1f);
	}

	public void PlayBubbleDisappear()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.bubbleDisappearSFX, 1f);
	}

	public void PlayRecieveHeart()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.recieveHeartSFX, 1f);
	}

	/// <summary>
	/// Uses the crystalAtDestinationSFX clip, not a heart-named one.
	/// </summary>
	public void PlayHeartAtDestination()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.crystalAtDestinationSFX, 1f);
	}

	public void PlayWindmillTada()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.windmillTada, 1f);
	}
}
