/*
 * Drives the character's Animator each frame from the motor controller's move state, direction and
 * umbrella flags, and from this object's own pencil and celebration flags. Update compares the
 * motor state against copies kept from the previous frame, and replays leg and upper-body clips
 * only when something changed or forceAnimUpdate is set. Drawing or stowing the pencil runs as a
 * timed transition: TogglePencilState starts it, UpdatePencil plays the clip on layer 0 and
 * watches it, and its finish flag makes the next Update pick the pencil-holding walk or idle
 * clips. Layer 2 carries the rain and monster reaction and is weighted separately at the end of
 * each frame.
 */
using UnityEngine;

public class ArtieAnimationController : MonoBehaviour 
{
		/// <summary>
		/// Set in Awake to the most recent instance that woke; other scripts reach this controller
		/// through it.
		/// </summary>
		public static ArtieAnimationController instance;

		public 	Animator 					artieAnimator;
		public	ArtieUpperBodyState 		upperBodyState;
		public	ArtieAnimationStateList 	animationList;

		/// <summary>
		/// Target pencil position; while pencilTransitioning is true, the draw or stow clip is
		/// still moving toward it.
		/// </summary>
		public	bool 					pencilOut;
		public	bool					pencilTransitioning;
				/// <summary>
				/// UpdatePencil raises this for one Update pass when a draw or stow clip has played
				/// through, so the leg and upper-body clips are chosen again for the new pencil
				/// state.
				/// </summary>
				bool 					pencilTransitionFinished;
		public 	bool 					hasPencil;

				bool 					playOnce;
		/// <summary>
		/// When true, Update leaves the leg and upper-body clips alone and only runs the layer-2
		/// rain and monster logic.
		/// </summary>
		public	bool					controlledByCutScene;

				/// <summary>
				/// Previous-frame copies compared in Update; a mismatch with the motor controller
				/// triggers a clip change.
				/// </summary>
				ArtieMoveState			lastState = ArtieMoveState.Idle;
				MoveDirection			lastDirection = MoveDirection.Right;
				ArtieUpperBodyState		lastUpperBodyState = ArtieUpperBodyState.Walk;

		public	bool					wasInUmbrellaZone;

		public	bool					isCelebratingDrawing;
		public	bool					isWaitingToCollectCrystal;

		/// <summary>
		/// One-shot request to pick every clip again; Update clears it at its end.
		/// </summary>
		public	bool					forceAnimUpdate;

		/// <summary>
		/// While this is set, Update exits at once, before the layer-2 code and before
		/// forceAnimUpdate is cleared; the helper's EndHeadBump clears it.
		/// </summary>
		public 	bool					hasHitWall;

		void Awake () 
		{
				instance = this;
		}

		void Update () 
		{

				if ( !controlledByCutScene )
				{
						if ( hasHitWall ) return;

						// During a celebration the clip is chosen here each frame. The plain
						// celebrate clip plays while a crystal is still to be collected; otherwise
						// the drawing-end variant plays, in its umbrella-holding form if Artie has
						// an umbrella in an umbrella zone.
						if ( isCelebratingDrawing )
						{
								if ( isWaitingToCollectCrystal )
								{
										ChangeAnimation( animationList.celebrateR.animationName );
								}
								else
								{
										if ( ArtieMotorController.instance.hasUmbrella && ArtieMotorController.instance.inUmbrellaZone )
										{
												ChangeAnimation( animationList.celebrateHoldRDrawingEnd.animationName );
										}
										else
										{
												ChangeAnimation( animationList.celebrateRDrawingEnd.animationName );
										}
								}
								// The return skips the layer-2 code below, so the rain reaction is turned off
								// here, as that code does during a celebration.
								artieAnimator.SetLayerWeight( 2, 0 );
								return;
						}

						//Check For State Change
						if ( ArtieMotorController.instance.pullingPencil )
						{
								// Both clips are played on every frame the motor reports a pencil
								// pull, so the pull clip keeps being applied until the helper's
								// SetPencilOut clears pullingPencil.
								ChangeAnimation( animationList.idleFeet.animationName );
								ChangeAnimation( animationList.pencilPull.animationName );
						}

						// Leg clips are replayed only on a change of move state or direction, one
						// frame after a pencil transition ends, or on request; otherwise the
						// running clip continues. Restricted goes to an empty handler, so the legs
						// keep whatever clip was last played.
						if ( lastState != ArtieMotorController.instance.moveState || lastDirection != ArtieMotorController.instance.moveDirection || pencilTransitionFinished || forceAnimUpdate )
						{
								switch ( ArtieMotorController.instance.moveState )
								{
										case ArtieMoveState.Walking:
												HandleWalking();
												break;
										case ArtieMoveState.Running:
												HandleRunning();
												break;
										case ArtieMoveState.Restricted:
												HandleRestricted();
												break;
										case ArtieMoveState.Idle:
												HandleIdle();
												break;
								}

								// lastState is saved here, but lastDirection is saved only further
								// down, so the upper-body check and UpdatePencil in this same
								// frame still see the old direction and can react to a turn.
								lastState = ArtieMotorController.instance.moveState;

								if ( pencilTransitionFinished )
								{
										pencilTransitionFinished = false;
								}
						}

						//Check Upper Body
						if ( (lastUpperBodyState != upperBodyState || lastDirection != ArtieMotorController.instance.moveDirection) && !pencilTransitioning || ( wasInUmbrellaZone != ArtieMotorController.instance.inUmbrellaZone || forceAnimUpdate ) )
						{
								// A draw or stow clip under way is replayed from where it is, not from its end.
								HandleUpperBodyAnimationDirection( artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime );
								// Because && binds tighter than ||, the check above also passes
								// mid-transition when the umbrella-zone flag flips or
								// forceAnimUpdate is set; otherwise a running pencil transition
								// blocks it. Saving the state here stops the same clip from being
								// replayed next frame.
								lastUpperBodyState = upperBodyState;
						}


						//Check For Pencil
						UpdatePencil();

						//Check For Direciton Change
						lastDirection = ArtieMotorController.instance.moveDirection;

						// Saved after the checks above, so entering or leaving an umbrella zone
						// triggers exactly one upper-body replay.
						wasInUmbrellaZone = ArtieMotorController.instance.inUmbrellaZone;
				}

				// This runs even under cut-scene control. Without an umbrella in an umbrella zone,
				// the rain clip for the facing side plays each frame, and layer 2 is shown unless
				// a celebration is on.
				if ( !ArtieMotorController.instance.hasUmbrella && ArtieMotorController.instance.inUmbrellaZone )
				{
						if ( ArtieMotorController.instance.moveDirection == MoveDirection.Left )
						{
								artieAnimator.Play( "artie_rainL" );
						}
						else
						{
								artieAnimator.Play( "artie_rainR" );
						}

						if ( !isCelebratingDrawing )
						{
								artieAnimator.SetLayerWeight( 2, 1 );
						}
						else
						{
								artieAnimator.SetLayerWeight( 2, 0 );
						}
				}
				else
				{
						// Outside the rain case, layer 2 is shown only while a monster popup is
						// visible; the reaction clip is played every frame either way and is
						// hidden by a zero weight.
						if ( MonsterPopupManager.Instance.isPopupVisible )
						{
								artieAnimator.SetLayerWeight( 2, 1 );
						}
						else
						{
								artieAnimator.SetLayerWeight( 2, 0 );
						}

						artieAnimator.Play( "artie_monsterReact" );
				}


				forceAnimUpdate = false;
		}

		/// <summary>
		/// Picks the walk clip for the facing side and, unless a draw or stow is under way, the
		/// upper-body state that matches pencilOut. The upper-body check later in the same Update
		/// sees the new state and plays its clip.
		/// </summary>
		void HandleWalking ()
		{
				if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
				{
						ChangeAnimation( animationList.walkRight.animationName );
				}
				else
				{
						ChangeAnimation( animationList.walkLeft.animationName );
				}

				if ( !pencilTransitioning )
				{
						if ( pencilOut )
						{
								upperBodyState = ArtieUpperBodyState.PencilWalk;
						}
						else
						{
								upperBodyState = ArtieUpperBodyState.Walk;
						}
				}
		}

		/// <summary>
		/// Same as HandleWalking except for the run clips; running shares the walk upper-body
		/// states.
		/// </summary>
		void HandleRunning ()
		{
				if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
				{
						ChangeAnimation( animationList.runRight.animationName );
				}
				else
				{
						ChangeAnimation( animationList.runLeft.animationName );
				}

				if ( !pencilTransitioning )
				{
						if ( pencilOut )
						{
								upperBodyState = ArtieUpperBodyState.PencilWalk;
						}
						else
						{
								upperBodyState = ArtieUpperBodyState.Walk;
						}
				}
		}

		/// <summary>
		/// Legs go idle, and the upper body is set to PencilIdle or Idle unless a pencil transition
		/// owns it.
		/// </summary>
		void HandleIdle ()
		{
				ChangeAnimation( animationList.idleFeet.animationName );

				if ( !pencilTransitioning )
				{
						if ( pencilOut )
						{
								upperBodyState = ArtieUpperBodyState.PencilIdle;
						}
						else
						{
								upperBodyState = ArtieUpperBodyState.Idle;
						}
				}
		}

		/// <summary>
		/// Plays only the leg idle clip and leaves every state field untouched, so the next change
		/// Update detects decides what follows.
		/// </summary>
		public	void SetLegsIdle ()
		{
				ChangeAnimation( animationList.idleFeet.animationName );
		}

		/// <summary>
		/// Restricted movement plays nothing, so the legs keep their last clip.
		/// </summary>
		void HandleRestricted ()
		{

		}

		/// <summary>
		/// Advances a draw (pencilOut true) or a stow (false) and does nothing when no transition
		/// is running. From a resting state the clip starts at 0. Reversing midway starts the
		/// opposite clip at the mirrored point: a stow at normalized time 0.3 becomes a draw from
		/// 0.7. A turn replays the clip for the new side at the same time.
		/// </summary>
		void UpdatePencil ()
		{
				if ( pencilTransitioning )
				{
						if ( pencilOut )
						{
								if ( upperBodyState != ArtieUpperBodyState.PencilOut )
								{
										if ( upperBodyState != ArtieUpperBodyState.PencilIn )
										{
												upperBodyState = ArtieUpperBodyState.PencilOut;
												HandleUpperBodyAnimationDirection( 0 );
										}
										else
										{
												upperBodyState = ArtieUpperBodyState.PencilOut;
												// The % 1 keeps only the fraction of the current
												// loop, so a time of 1.3 counts as 0.3.
												float timeRemaining = artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
												HandleUpperBodyAnimationDirection( 1 - timeRemaining );
										}
								}
								else
								{
										if ( lastDirection != ArtieMotorController.instance.moveDirection )
										{
												upperBodyState = ArtieUpperBodyState.PencilOut;
												HandleUpperBodyAnimationDirection( artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime );
										}
										else
										{
												// The name check makes sure the time being read
												// belongs to the draw clip and not to the clip that
												// was current before Play took hold; a time above 1
												// means one full play has passed.
												if ( artieAnimator.GetCurrentAnimatorStateInfo(0).IsName( animationList.upperBodyPencilOutR.animationName ) || artieAnimator.GetCurrentAnimatorStateInfo(0).IsName( animationList.upperBodyPencilOutL.animationName ) )
												{
														if ( artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 )
														{
																pencilTransitioning = false;
																// Ends the transition and tells the next Update to
																// pick clips again for the new pencil state.
																pencilTransitionFinished = true;
														}
												}
										}
								}
						}
						else
						{
								if ( upperBodyState != ArtieUpperBodyState.PencilIn )
								{
										if ( upperBodyState != ArtieUpperBodyState.PencilOut )
										{
												upperBodyState = ArtieUpperBodyState.PencilIn;
												HandleUpperBodyAnimationDirection( 0 );
										}
										else
										{
												upperBodyState = ArtieUpperBodyState.PencilIn;
												float timeRemaining = artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
												HandleUpperBodyAnimationDirection( 1 - timeRemaining );
										}
								}
								else
								{
										if ( lastDirection != ArtieMotorController.instance.moveDirection )
										{
												upperBodyState = ArtieUpperBodyState.PencilIn;
												HandleUpperBodyAnimationDirection( artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime );
										}
										else
										{
												// Stow counterpart of the draw-finished check above.
												if ( artieAnimator.GetCurrentAnimatorStateInfo(0).IsName( animationList.upperBodyPencilInR.animationName ) || artieAnimator.GetCurrentAnimatorStateInfo(0).IsName( animationList.upperBodyPencilInL.animationName ) )
												{
														if ( artieAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 )
														{
																pencilTransitioning = false;
																pencilTransitionFinished = true;
														}
												}
										}
								}
						}
				}
		}

		/// <summary>
		/// Starts a transition only when the value actually changes, so repeated calls with the
		/// same value neither restart nor cancel one already running.
		/// </summary>
		public	void TogglePencilState (bool newState)
		{
				if ( pencilOut != newState )
				{
						pencilOut = newState;
						pencilTransitioning = true;
				}
		}

		/// <summary>
		/// Sets the pencil out with no transition; no clip is played here, so the upper body
		/// changes when Update next picks its clip.
		/// </summary>
		public	void SetPencilOut()
		{
				pencilOut = true;
				pencilTransitioning = false;
		}

		/// <summary>
		/// Plays the right-facing upper idle and leg idle clips directly, without updating
		/// upperBodyState or the last-state copies.
		/// </summary>
		public	void SetIdle ()
		{
				ChangeAnimation( animationList.upperBodyIdleR.animationName );
				ChangeAnimation( animationList.idleFeet.animationName );
		}

		/// <summary>
		/// Plays the upper-body clip for upperBodyState and the facing side; only PencilIn and
		/// PencilOut use time, playing on layer 0 from that normalized point. For Idle, a butterfly
		/// that can update comes first, and Artie faces it by x position; then comes an umbrella in
		/// an umbrella zone, then the hasPencil clips, then the no-pencil clips. Walk follows the
		/// same order without the butterfly, and the pencil states give way only to the umbrella.
		/// Other states play nothing.
		/// </summary>
		void HandleUpperBodyAnimationDirection ( float time = 1 )
		{

				switch ( upperBodyState )
				{
						case ArtieUpperBodyState.Idle:

								if ( ButterFlyController.instance != null && ButterFlyController.instance.canUpdate )
								{
										if ( ButterFlyController.instance.transform.position.x > transform.position.x )
										{
												ChangeAnimation( animationList.celebrateR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.celebrateL.animationName );
										}
								}
								else if ( ArtieMotorController.instance.hasUmbrella && ArtieMotorController.instance.inUmbrellaZone )
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.idleUmbrellaR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.idleUmbrellaL.animationName );
										}
								}
								else if ( hasPencil )
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.upperBodyIdleR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.upperBodyIdleL.animationName );
										}
								}
								else
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.upperBodyIdleNOPencilR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.upperBodyIdleNOPencilL.animationName );
										}
								}

								break;

						case ArtieUpperBodyState.Walk:

								if ( ArtieMotorController.instance.hasUmbrella && ArtieMotorController.instance.inUmbrellaZone )
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.walkUmbrellaR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.walkUmbrellaL.animationName );
										}
								}
								else if ( hasPencil )
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.upperBodyWalkR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.upperBodyWalkL.animationName );
										}
								}
								else
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.upperBodyWalkNOPencilR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.upperBodyWalkNOPencilL.animationName );
										}

								}

								break;


						case ArtieUpperBodyState.PencilIdle:

								if ( ArtieMotorController.instance.hasUmbrella && ArtieMotorController.instance.inUmbrellaZone )
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.idleUmbrellaR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.idleUmbrellaL.animationName );
										}
								}
								else
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.upperBodyIdlePencilR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.upperBodyIdlePencilL.animationName );
										}
								}

								break;

						case ArtieUpperBodyState.PencilWalk:

								if ( ArtieMotorController.instance.hasUmbrella && ArtieMotorController.instance.inUmbrellaZone )
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.walkUmbrellaR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.walkUmbrellaL.animationName );
										}
								}
								else
								{
										if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
										{
												ChangeAnimation( animationList.upperBodyWalkPencilR.animationName );
										}
										else
										{
												ChangeAnimation( animationList.upperBodyWalkPencilL.animationName );
										}
								}

								break;

						case ArtieUpperBodyState.PencilIn:

								if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
								{
										ChangeAnimation( animationList.upperBodyPencilInR.animationName, time );
								}
								else
								{
										ChangeAnimation( animationList.upperBodyPencilInL.animationName, time );
								}



								break;

						case ArtieUpperBodyState.PencilOut:

								if ( ArtieMotorController.instance.moveDirection == MoveDirection.Right )
								{
										ChangeAnimation( animationList.upperBodyPencilOutR.animationName, time );
								}
								else
								{
										ChangeAnimation( animationList.upperBodyPencilOutL.animationName, time );
								}

								break;
						default:
								break;
				}

		}

		/// <summary>
		/// Play without a layer uses Unity's default of -1, which plays the first state with that
		/// name on any layer.
		/// </summary>
		public	void ChangeAnimation ( string newAnimation )
		{
				artieAnimator.Play( newAnimation );
		}

		/// <summary>
		/// Plays on layer 0, starting at the given normalized time, where 0 is the start of the
		/// clip.
		/// </summary>
		public	void ChangeAnimation ( string newAnimation, float time )
		{
				artieAnimator.Play( newAnimation, 0, time );
		}

}

/// <summary>
/// Animator state names filled in through the Inspector; the controller reads only animationName
/// from each entry.
/// </summary>
[System.Serializable]
public class ArtieAnimationStateList
{
		public ArtieAnimationState 		runLeft;
		public ArtieAnimationState 		runRight;

		public ArtieAnimationState 		walkLeft;
		public ArtieAnimationState 		walkRight;

		public ArtieAnimationState 		idleFeet;

		public ArtieAnimationState 		upperBodyIdleR;
		public ArtieAnimationState 		upperBodyIdleL;

		public ArtieAnimationState 		upperBodyWalkR;
		public ArtieAnimationState 		upperBodyWalkL;

		public ArtieAnimationState 		upperBodyIdlePencilR;
		public ArtieAnimationState 		upperBodyIdlePencilL;

		public ArtieAnimationState 		upperBodyWalkPencilR;
		public ArtieAnimationState 		upperBodyWalkPencilL;

		public ArtieAnimationState 		upperBodyPencilOutR;
		public ArtieAnimationState 		upperBodyPencilOutL;

		public ArtieAnimationState 		upperBodyPencilInR;
		public ArtieAnimationState 		upperBodyPencilInL;

		public ArtieAnimationState 		upperBodyIdleNOPencilR;
		public ArtieAnimationState 		upperBodyIdleNOPencilL;

		public ArtieAnimationState 		upperBodyWalkNOPencilR;
		public ArtieAnimationState 		upperBodyWalkNOPencilL;

		public ArtieAnimationState 		pencilPull;

		public ArtieAnimationState 		celebrateR;
		public ArtieAnimationState 		celebrateL;

		public ArtieAnimationState 		walkUmbrellaR;
		public ArtieAnimationState 		walkUmbrellaL;
		
		public ArtieAnimationState 		idleUmbrellaR;
		public ArtieAnimationState 		idleUmbrellaL;

		public ArtieAnimationState 		celebrateRDrawingEnd;
		public ArtieAnimationState 		celebrateHoldRDrawingEnd;

		public ArtieAnimationState 		wallBump;
}

/// <summary>
/// Holds one Animator state name that is passed to Animator.Play.
/// </summary>
[System.Serializable]
public class ArtieAnimationState
{
		public string		animationName;
}
