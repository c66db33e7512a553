/*
 * Toggles the SFX or music setting. OnEnable loads the saved value and shows the matching enabled
 * or disabled group. OnClick flips it, swaps the groups, saves it under "SFX" or "music" and
 * copies it to the static flag. The static flags are written only on click.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {

	public enum Type{SFX, MUSIC}

	public PausePanelController pausePanelController;

	public static bool sfxActive;
	public static bool musicActive;

	public Type type;

	public GameObject enabledGroup;
	public GameObject disabledGroup;

	private bool enableSound = true;


	void OnEnable()
	{
		if(type == Type.SFX)
        {
            enableSound = PlayerPrefsManager.GetBooleanSound("SFX");
        }
		else if(type == Type.MUSIC)
        {
            enableSound = PlayerPrefsManager.GetBooleanSound("music");
        }

		
			// The display follows the saved value, so reopening the menu reflects changes made
			// elsewhere.
			if(enableSound)
		{
			enabledGroup.SetActive (true);
			disabledGroup.SetActive (false);
		}
		else
		{
			enabledGroup.SetActive (false);
			disabledGroup.SetActive (true);
		}
	}

	public void OnClick()
	{
		enableSound = !enableSound;

		if(enableSound)
		{
			enabledGroup.SetActive (true);
			disabledGroup.SetActive (false);
		}
		else
		{
			enabledGroup.SetActive (false);
			disabledGroup.SetActive (true);
		}

		// A type other than SFX or MUSIC would only flip the display, with nothing saved.
		if(type == Type.SFX)
		{
			PlayerPrefsManager.SetBoolean("SFX", enableSound);
			sfxActive = enableSound;
		}
		else if(type == Type.MUSIC)
		{
			PlayerPrefsManager.SetBoolean("music", enableSound);
			musicActive = enableSound;
		}
	}
}
