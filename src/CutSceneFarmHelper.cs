/*
 * Steps the farm tractor sequence. CustomiseComplete hides the farmer, puts Artie in pre-tractor
 * mode, retargets the camera and marks the chapter as playing a cut scene. ContinueFromTada and
 * CrystalComplete start the tractor drive. EndTractorAnim and EndTractorAnimLast then place Artie
 * at the end marker, return the chapter to free movement and swap the sheep objects.
 * ResetForRedraw resets animation layer 1 to "idle".
 */
using UnityEngine;

public class CutSceneFarmHelper : MonoBehaviour {
	public GameObject Farmer;
	public Animator animator;
	Transform artiePP;
	public Transform tractorPP;
	public Transform artieEndMarker;
	public Transform cameraTransformToFollow;
	public bool canPlayTractorMoveAnim = false;

	public GameObject sheepOn;
	public GameObject sheepOff;
	public GameObject sheepOff2;

	public CrystalPeiceController cpc;

	public void CustomiseComplete()
	{
		Farmer.SetActive(false);
		ArtieMotorController.instance.SetPreTractorMode();
		ArtieCameraController.instance.followTransform = cameraTransformToFollow;
		ChapterManager.instance.currentChapter.SetChapterState(ChapterState.PlayingCutScene);
	}

	public void ContinueFromTada()
	{
		// Runs at most once each time canPlayTractorMoveAnim is set true, because the flag is
		// cleared here.
		if(canPlayTractorMoveAnim){
			ArtieMotorController.instance.SetTractorMode(true);
			canPlayTractorMoveAnim = false;

			CloudController.instance.paused = true;

			// When the crystal is already collected, the drive starts immediately; otherwise
			// CrystalComplete must be triggered elsewhere.
			if(cpc != null && cpc.crystalCollected)
				CrystalComplete();
		}

	}

	public void CrystalComplete(){
		CutSceneController.instance.SetState(true);
		ArtieMotorController.instance.SetTractorMode(true);
		animator.Play("TractorDrive");
	}

	public void EndTractorAnim()
	{
		// Moves Artie to the marker before tractor mode is turned off.
		ArtieMotorController.instance.transform.position = artieEndMarker.position;
		ArtieMotorController.instance.SetTractorMode(false);
	}

	public void EndTractorAnimLast()
	{
		CutSceneController.instance.SetState(false);
		ChapterManager.instance.currentChapter.SetChapterState(ChapterState.StandardFreeMovement);
		ArtieMotorController.instance.moveState = ArtieMoveState.Idle;

		// Shows the sheepOn object and hides both sheepOff objects once the sequence ends.
		sheepOn.SetActive(true);
		sheepOff.SetActive(false);
		sheepOff2.SetActive(false);
	}

	public void ResetForRedraw()
	{
		animator.Play ("idle", 1);
	}
}
