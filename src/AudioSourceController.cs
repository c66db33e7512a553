/*
 * Plays clips on this object's AudioSource unless the SFX preference is off; each call replaces
 * the current clip.
 */
using UnityEngine;

public class AudioSourceController : MonoBehaviour
{
	private void Awake()
	{
		this.audioSource = base.GetComponent<AudioSource>();
	}

	public void Play(AudioClip clip)
	{
		if (!PlayerPrefsManager.GetBooleanSound("SFX"))
		{
			return;
		}
		this.audioSource.clip = clip;
		this.audioSource.Play();
	}

	private AudioSource audioSource;
}
