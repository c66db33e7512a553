/*
 * Receives calls that end pencil pulls, celebrations and head bumps, and passes them on as flag
 * changes to the singleton animation, motor, camera, audio and god-ray controllers. The pencil
 * methods set the motor back to idle and set the pencil flags directly, bypassing
 * TogglePencilState, so no draw transition plays.
 */
using UnityEngine;

public class ArtieAnimationEventHelper : MonoBehaviour 
{
		public delegate	void	OnFinishCelebrationDelegate();

		public	static ArtieAnimationEventHelper instance;
		public ZoomZone currentZZ;
		public Animator animator;

		/// <summary>
		/// Optional callback, run at the end of FinishedCelebrate after movement is restored.
		/// </summary>
		public	OnFinishCelebrationDelegate	OnFinishCelebration;

		void Awake ()
		{
				instance = this;
		}

		public void DisableWorldPencil()
		{
				StonePencilAnimationHelper.instance.PlayStoneNoPencil();
		}

		public	void	BreakStone()
		{
				StonePencilAnimationHelper.instance.PlayStoneBreak();
		}

		/// <summary>
		/// Ends a pull with the pencil already out, then switches the current zoom zone, if one is
		/// set, into draw mode.
		/// </summary>
		public	void	SetPencilOut()
		{
				ArtieMotorController.instance.pullingPencil = false;
				ArtieMotorController.instance.moveState = ArtieMoveState.Idle;

				ArtieAnimationController.instance.hasPencil = true; 
				ArtieAnimationController.instance.pencilOut = true;
				ArtieAnimationController.instance.pencilTransitioning = false;

				if ( currentZZ != null )
				{
						currentZZ.SetDrawMode();
				}
		}

		/// <summary>
		/// Same as SetPencilOut, but the pencil stays put away and draw mode is not entered.
		/// </summary>
		public	void	SetPencilInUmbrella()
		{
				ArtieMotorController.instance.pullingPencil = false;
				ArtieMotorController.instance.moveState = ArtieMoveState.Idle;

				ArtieAnimationController.instance.hasPencil = true; 
				ArtieAnimationController.instance.pencilOut = false;
				ArtieAnimationController.instance.pencilTransitioning = false;
		}

		public	void	FinishedCelebrate()
		{
				ArtieAnimationController.instance.isCelebratingDrawing = false;
				ArtieMotorController.instance.SetRestrictedMovementState( false );
				// Makes the next animation Update pick every clip again, now that the celebration
				// branch no longer runs.
				ArtieAnimationController.instance.forceAnimUpdate = true;

				if ( OnFinishCelebration != null )
				{
					OnFinishCelebration();
				}
		}

		public void SetCutSceneColourOn()
		{
				ArtieCameraController.instance.cutsceneColour = new Color( 0.168627459f , 0.301960796f , 0.133333340f );
				ArtieCameraController.instance.cutSceneActive = true;
				ArtieCameraController.instance.colourControlledByCutScene = true;
		}

		/// <summary>
		/// Clears only cutSceneActive; colourControlledByCutScene stays true.
		/// </summary>
		public void SetCutSceneColourOff()
		{
				ArtieCameraController.instance.cutSceneActive = false;
		}

		public void DisableGodRay()
		{
				GodRayController.instance.DisableGodRay();
		}

		public void PlayPencilMusic()
		{
				BackgroundMusicController.instance.ChangeAudio( AudioTrackType.PencilIntro );
				BackgroundAmbienceController.instance.ChangeAudio( AudioTrackType.PencilIntro );
		}

		public void StopPlayPencilMusic()
		{
				BackgroundMusicController.instance.ReturnToBackgroundMusic();
				BackgroundAmbienceController.instance.ReturnToBackgroundMusic();
		}

		public void PlayArtieAnim( string animName )
		{
				animator.Play( animName );
		}

		public void FinishStonePull()
		{
				ArtieAnimationController.instance.SetPencilOut();
		}

		public void EndHeadBump()
		{
				ArtieAnimationController.instance.hasHitWall = false;
		}

}
