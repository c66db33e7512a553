using UnityEngine;

public class AudioSourceController : MonoBehaviour
{
	private void Awake()
	{
		this.audioSource = base.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Skips playback when the SFX preference is off; the clip is swapped in, so a clip still
	/// playing is cut off.
	/// </summary>
	public void Play(AudioClip clip)
	{
		bool booleanSound = PlayerPrefsManager.GetBooleanSound("SFX");
		if (!booleanSound)
		{
			return;
		}
		this.audioSource.clip = clip;
		this.audioSource.Play();
	}

	private AudioSource audioSource;
}
