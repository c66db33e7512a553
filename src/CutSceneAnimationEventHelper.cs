/*
 * Exposes small public methods, each forwarding to a singleton controller or to an object set in
 * the inspector. Between them they lock and unlock Artie's movement, open and close the cut-scene
 * bars, shake the camera, and switch Artie's upper-body animation by state name. Others hand the
 * butterfly a follow transform or destroy it, toggle the main house and swap the music and
 * ambience to the monster intro and back. The singletons must already exist when these methods are
 * called.
 */
using UnityEngine;

public class CutSceneAnimationEventHelper : MonoBehaviour{
	/// <summary>
	/// State names passed to ArtieAnimationController.ChangeAnimation; editing a value changes
	/// which state plays.
	/// </summary>
	public string artie_upperbody_celebrateR = "artie_upperbody_celebrateR";
	public string artie_upperbody_curiousL = "artie_upperbody_curiousL";
	public string artie_upperbody_cowerL = "artie_upperbody_cowerL";
	public string artie_upperbody_panicR = "artie_upperbody_panicR";
	public string artie_upperbody_disbeliefR = "artie_upperbody_disbeliefR";

	/// <summary>
	/// Seconds passed to ShakeLong, used for every long shake.
	/// </summary>
	public float durationOfShake = 1.5f;

	public Transform transformForButterfly;
	public GameObject mainHouse;

	public MonsterPopupManager monsterPopup;

	public ZoomZone zz;

	public void DisableArtie()
	{
		
		ArtieMotorController.instance.SetRestrictedMovementState (true);
	}

	public void EnableArtie()
	{
		ArtieMotorController.instance.SetRestrictedMovementState (false);
	}

	public void OpenCutSceneBars()
	{
		CutSceneController.instance.SetState (true);
	}

	public void CloseCutSceneBars()
	{
		CutSceneController.instance.SetState (false);
	}

	public void ScreenShake(int level)
	{
		ArtieCameraController.instance.Shake (level);
	}

	public void ScreenShakeLong(int level)
	{
		ArtieCameraController.instance.ShakeLong (level, durationOfShake);
	}

	public void DisableArtieNormalAnimation()
	{
		// Flags the animation controller as cut-scene driven before idling the legs, so normal
		// animation does not override the cut scene until EnableArtieNormalAnimation clears it.
		ArtieAnimationController.instance.controlledByCutScene = true;
		ArtieAnimationController.instance.SetLegsIdle ();
	}

	public void EnableArtieNormalAnimation()
	{
		ArtieAnimationController.instance.controlledByCutScene = false;
	}

	public void PlayCelebrate()
	{
		ArtieAnimationController.instance.ChangeAnimation (artie_upperbody_celebrateR);
	}

	public void PlayCurious()
	{
		ArtieAnimationController.instance.ChangeAnimation (artie_upperbody_curiousL);
	}

	public void PlayCower()
	{
		ArtieAnimationController.instance.ChangeAnimation (artie_upperbody_cowerL);
	}

	public void PlayPanic()
	{
		ArtieAnimationController.instance.ChangeAnimation (artie_upperbody_panicR);
	}

	public void PlayDisbelief()
	{
		ArtieAnimationController.instance.ChangeAnimation (artie_upperbody_disbeliefR);
	}

	public void SetButterflyTransform()
	{
		ButterFlyController.instance.SetAnimationFollowActive (transformForButterfly);
	}

	public void DestroyButterfly()
	{
		// Destroys the whole GameObject that holds the butterfly controller, not only the
		// component.
		Destroy (ButterFlyController.instance.gameObject);
	}

	public void EnableMainHouse()
	{
		mainHouse.SetActive (true);
		// The popup is optional; without one the house is simply shown.
		if(monsterPopup != null)
			monsterPopup.MonsterAppears ();
	}
		
	public void DisableMainHouse()
	{
		mainHouse.SetActive (false);
	}

	public void SetButterFlyChasedAway()
	{
	}

	public void SetPreviousChapterActionOccurred()
	{

	}

	public void PlayIntroMusic()
	{
		// MonsterIntro is not in either controller's state switch, so their currentState keeps the
		// level track and StopIntroMusic can return to it.
		BackgroundMusicController.instance.ChangeAudio (AudioTrackType.MonsterIntro);
		BackgroundAmbienceController.instance.ChangeAudio (AudioTrackType.MonsterIntro);
	}

	public void StopIntroMusic()
	{
		// Each controller fades the intro out and resumes its recorded level track.
		BackgroundMusicController.instance.ReturnToBackgroundMusic ();
		BackgroundAmbienceController.instance.ReturnToBackgroundMusic ();
	}

	public void EnableDrawingMode()
	{
		// Only sets the flag on the ZoomZone; nothing else here changes.
		zz.isLinkedToBubble = true;
	}

}
