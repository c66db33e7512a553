/*
 * Drives a 2D orthographic camera once per frame, after other objects have moved. It picks a
 * horizontal follow rule from the current chapter's state, or pans to a followed transform during
 * a cut scene. It also blends the background colour between neighbouring chapters or toward a
 * cut-scene colour, sets zoom from the current zoom zone, and adds shake. The Standard and
 * FreeMove rectangles are margins measured from the view's bottom-left corner. CameraScale ties
 * the Standard margins to the current orthographic size against a default of 20. Other code
 * reaches the class through the static instance set in Awake; currentZoomZone, followTransform,
 * cutsceneColour and cutSceneActive are public and are only read here.
 */
using UnityEngine;

public class ArtieCameraController : MonoBehaviour
{
	public Camera playerCamera;

	/// <summary>
	/// Standard margins are in default-zoom world units, and every use multiplies them by
	/// CameraScale, so they shrink when zoomed in and grow when zoomed out.
	/// </summary>
	public Vector2 bottomLeftStandard;
	public Vector2 topRightStandard;
	/// <summary>
	/// Margins for the looser follow in CameraUpdateFreeMovement, where they are subtracted from
	/// half the screen width.
	/// </summary>
	public Vector2 bottomLeftFreeMove;
	public Vector2 topRightFreeMove;

	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static ArtieCameraController instance;

	public float cameraTransistionSpeedX = 2.5f;
	public float cameraTransistionSpeedY = 2.5f;

	/// <summary>
	/// These record which side's offset was last captured, so each offset setter runs once per
	/// change of walking direction rather than every frame.
	/// </summary>
	bool cameraSetLeft = false;
	bool cameraSetRight = false;

	public SpriteRenderer overlaySR;
	public Material backgroundMaterial;
	public Material backgroundMaterialTreesHills;

	public bool colourControlledByCutScene = false;
	public Color cutsceneColour;
	/// <summary>
	/// The last chapter-blended colour, which a cut scene fades from and fades back to.
	/// </summary>
	public Color previousBackgroundColour;
	public bool cutSceneActive = false;
	/// <summary>
	/// Fade progress toward cutsceneColour, kept in 0..1.
	/// </summary>
	float colourTimer = 0.0f;
	float colourTransitionSpeed = 1.0f;

	public ZoomZone currentZoomZone;

	public Transform followTransform;

	/// <summary>
	/// Cut-scene pan state: a start flag, the saved start position, a timer that gains one unit per
	/// second, and a lock set once the pan ends; all are reset whenever the chapter leaves
	/// PlayingCutScene.
	/// </summary>
	bool cameraLockedToCutScene = false;
	bool startedPlayingCutScene = false;
	Vector3 preCutScenePos;
	float cutSceneCamLerpTimer = 0.0f;
	public bool cameraMoveDisabled = false;

	public float panYOffset = 0;

	/// <summary>
	/// Gap between the camera's x and the x the follow rule wants, captured on a direction change
	/// and then eased to zero, so the camera slides instead of jumping.
	/// </summary>
	public float cameraOffsetX;

	/// <summary>
	/// Orthographic size used outside zoom zones, and the divisor in CameraScale.
	/// </summary>
	float defaultCameraZoom = 20.0f;
	public bool outlineActive = true;

	/// <summary>
	/// Fraction of a zoom zone's entry or exit ramp the player has crossed.
	/// </summary>
	float distanceThroughZone;

	/// <summary>
	/// Shake state: intensity is the largest random offset per frame, decay is subtracted each
	/// frame, and timeTillFade counts down seconds of a long shake.
	/// </summary>
	private float shake_decay;
	private float shake_intensity;
	private bool shakeLong = false;
	private float timeTillFade;

	void Awake()
	{
		panYOffset = 0.0f;

		instance = this;
		// Builds one line per sorting layer, its name and id, and logs the lot once.
		string s = string.Empty;
		foreach (SortingLayer layer in SortingLayer.layers)
			s += layer.name + " " + layer.id + "\n";
		Debug.Log(s);
	}

	public float GetMaxCameraSize(){
		return defaultCameraZoom;
	}

	/// <summary>
	/// World width of the view, found by converting the screen's left and right edges; at size 20
	/// on a 16:9 screen it is 2 × 20 × 16/9 ≈ 71.1 units.
	/// </summary>
	float screenSizeHorizontal() {
		return playerCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - playerCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
	}
	
	float screenSizeVertical(){
		return playerCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y - playerCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).y; 
	}

	/// <summary>
	/// Runs after Update so the player has already moved; every chapter-based step is skipped when
	/// no chapter is current, but shake still applies.
	/// </summary>
	void LateUpdate()
	{
		if (ChapterManager.instance.currentChapter != null)
		{
			switch (ChapterManager.instance.currentChapter.currentState)
			{
				case ChapterState.AIControlledPlayer:
					break;
				case ChapterState.ClampedZoneFreeMovement:
					CameraUpdateStandardFreeMovement();
					break;
				case ChapterState.DrawingItem:
					break;
				case ChapterState.DrivingMode:
					break;
				case ChapterState.PlayerRestricted:
					break;
				case ChapterState.PlayingCutScene:
					// Save the start position on the first cut-scene frame only.
					if (!startedPlayingCutScene)
					{
						preCutScenePos = transform.position;
						startedPlayingCutScene = true;
					}
					if (!cameraLockedToCutScene)
					{
						// The timer reaches 1 after one second, so the pan takes about a second;
						// Vector3.Lerp clamps t, so overshoot on the last frame lands exactly on
						// the target, and z is kept so the camera keeps its depth.
						cutSceneCamLerpTimer += Time.deltaTime;
						transform.position = Vector3.Lerp (preCutScenePos, new Vector3 (followTransform.position.x, followTransform.position.y, transform.position.z), cutSceneCamLerpTimer);
						if (cutSceneCamLerpTimer > 1.0f)
						{
							cameraLockedToCutScene = true;
						}
					}
					else
					{
						// Once locked, the camera snaps to the followed transform each frame.
						transform.position = new Vector3(followTransform.position.x, followTransform.position.y, transform.position.z);
					}
					break;
				case ChapterState.ReDrawItem:
					break;
				case ChapterState.SadMoodMode:
					break;
				case ChapterState.StandardFreeMovement:
					CameraUpdateStandardFreeMovement();
					break;
			}

			// Reset so the next cut scene pans again from wherever the camera then is.
			if (ChapterManager.instance.currentChapter.currentState != ChapterState.PlayingCutScene)
			{
				cameraLockedToCutScene = false;
				startedPlayingCutScene = false;
				cameraMoveDisabled = false;
				cutSceneCamLerpTimer = 0;
			}

			if (colourControlledByCutScene == false)
			{

				// With no next chapter the background keeps its last colour.
				if (ChapterManager.instance.nextChapter != null)
				{
					// Past the current chapter's origin, t is the distance past it over
					// chapterWidth: origin 100, width 50 and player at 125 give t = 0.5, halfway
					// to the next chapter's colour; Color.Lerp clamps t, so beyond the width the
					// next colour holds.
					if (PlayerPosition.playerTransform.position.x > ChapterManager.instance.currentChapter.transform.position.x)
					{
						playerCamera.backgroundColor = Color.Lerp(ChapterManager.instance.currentChapter.backgroundColour, ChapterManager.instance.nextChapter.backgroundColour, (PlayerPosition.playerTransform.position.x - ChapterManager.instance.currentChapter.transform.position.x) / ChapterManager.instance.currentChapter.chapterWidth);
					}
					else
					{
						// Left of the origin, blend from the previous chapter's colour using that
						// chapter's own origin and width; with no previous chapter the colour is
						// left as it was.
						if (ChapterManager.instance.previousChapter != null)
						{
							playerCamera.backgroundColor = Color.Lerp(ChapterManager.instance.previousChapter.backgroundColour, ChapterManager.instance.currentChapter.backgroundColour, (PlayerPosition.playerTransform.position.x - ChapterManager.instance.previousChapter.transform.position.x) / ChapterManager.instance.previousChapter.chapterWidth);
						}
					}
					// Saved on each blended frame so a cut-scene fade starts from the colour last
					// shown.
					previousBackgroundColour = playerCamera.backgroundColor;
				}
			}
			else
			{
				if (cutSceneActive == true)
				{
					// At speed 1 a full fade toward cutsceneColour takes one second.
					colourTimer = Mathf.Clamp (colourTimer + Time.deltaTime * colourTransitionSpeed, 0, 1);
				}
				else
				{
					// Fading back; once the timer hits 0, chapter blending resumes on the next
					// frame.
					colourTimer = Mathf.Clamp (colourTimer - Time.deltaTime * colourTransitionSpeed, 0, 1);
					if (colourTimer <= 0)
					{
						colourControlledByCutScene = false;
					}
				}
				playerCamera.backgroundColor = Color.Lerp (previousBackgroundColour, cutsceneColour, colourTimer);
			}

			// Copy only the RGB to the overlay and the background material, keeping each one's own
			// alpha.
			overlaySR.color = new Color(playerCamera.backgroundColor.r, playerCamera.backgroundColor.g, playerCamera.backgroundColor.b, overlaySR.color.a);
			backgroundMaterial.color = new Color(playerCamera.backgroundColor.r, playerCamera.backgroundColor.g, playerCamera.backgroundColor.b, backgroundMaterial.color.a);
			// Trees and hills take the colour halfway to white, so a red of 0.2 becomes 0.6.
			backgroundMaterialTreesHills.color = new Color((playerCamera.backgroundColor.r + 1.0f) / 2.0f, (playerCamera.backgroundColor.g + 1.0f) / 2.0f, (playerCamera.backgroundColor.b + 1.0f) / 2.0f, backgroundMaterialTreesHills.color.a);
		}

		// Zoom is left alone during cut scenes.
		if (ChapterManager.instance.currentChapter != null && ChapterManager.instance.currentChapter.currentState != ChapterState.PlayingCutScene)
		{
			if (currentZoomZone != null)
			{
				// With a zone set, the size changes only while the player is inside the zone's
				// outer x bounds; outside them it stays as it was, and it returns to default only
				// when currentZoomZone is null.
				if (PlayerPosition.playerTransform.position.x > currentZoomZone.transform.position.x + currentZoomZone.bottomLeftOuter.x && PlayerPosition.playerTransform.position.x < currentZoomZone.transform.position.x + currentZoomZone.topRightOuter.x)
				{
					UpdateZoom();
				}
			}
			else
			{
				// SmoothStep with a small t moves only a sliver per frame: at 60 fps t is 0.025,
				// smoothed to about 0.0018, so the return to default is slow.
				playerCamera.orthographicSize = Mathf.SmoothStep(playerCamera.orthographicSize, defaultCameraZoom, 1.5f * Time.deltaTime);
			}
		}

		// A long shake keeps full intensity until timeTillFade runs out, then decays through the
		// branch below on later frames.
		if (shakeLong)
		{
			timeTillFade -= Time.deltaTime;
			transform.localPosition = transform.localPosition + Random.insideUnitSphere * shake_intensity;
			if (timeTillFade <= 0)
			{
				timeTillFade = 0.0f;
				shakeLong = false;

			}
		}
		else if(shake_intensity > 0)
		{
			// Decay is per frame, not per second: intensity 1 starts at 0.05 and shakes for 7
			// frames before dropping below zero.
			transform.localPosition = transform.localPosition + Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
		}
	}

	/// <summary>
	/// Draws both follow rectangles in the editor, cyan for Standard and green for FreeMove, from
	/// the view's bottom-left world corner and scaled by CameraScale.
	/// </summary>
	void OnDrawGizmos()
	{
		if (outlineActive)
		{
			Vector3 currentPosition = transform.position;
			Vector3[] verticesStandard = new Vector3[]
			{
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x + bottomLeftStandard.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + bottomLeftStandard.y*CameraScale(), currentPosition.z),
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x + bottomLeftStandard.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + topRightStandard.y*CameraScale(), currentPosition.z),
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x + topRightStandard.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + topRightStandard.y*CameraScale(), currentPosition.z),
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x +  topRightStandard.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + bottomLeftStandard.y*CameraScale(), currentPosition.z)
			};
			Vector3[] verticesFreeMove = new Vector3[]
			{
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x + bottomLeftFreeMove.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + bottomLeftFreeMove.y*CameraScale(), currentPosition.z),
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x + bottomLeftFreeMove.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + topRightFreeMove.y*CameraScale(), currentPosition.z),
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x + topRightFreeMove.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + topRightFreeMove.y*CameraScale(), currentPosition.z),
				new Vector3(playerCamera.ScreenToWorldPoint(Vector3.zero).x +  topRightFreeMove.x*CameraScale(), playerCamera.ScreenToWorldPoint(Vector3.zero).y + bottomLeftFreeMove.y*CameraScale(), currentPosition.z)
			};

			Gizmos.color = Color.cyan;
			// Joins each corner to the next, and the last back to the first.
			for (int i=0; i<verticesStandard.Length; i++)
			{
				if (i < verticesStandard.Length - 1)
				{
					Gizmos.DrawLine (verticesStandard [i], verticesStandard [i + 1]);
				}
				else
				{
					Gizmos.DrawLine (verticesStandard [i], verticesStandard [0]);
				}
			}
			Gizmos.color = Color.green;
			for (int i=0; i<verticesFreeMove.Length; i++)
			{
				if (i < verticesFreeMove.Length - 1)
				{
					Gizmos.DrawLine (verticesFreeMove [i], verticesFreeMove [i + 1]);
				}
				else
				{
					Gizmos.DrawLine (verticesFreeMove [i], verticesFreeMove [0]);
				}
			}
		}
	}

	/// <summary>
	/// Horizontal follow: while the view's right edge under the left-moving rule stays left of the
	/// chapter's rightLimit, or at any point in StandardFreeMovement, the player is held at a fixed
	/// margin that depends on walking direction; otherwise CameraUpdateFreeMovement moves x. With
	/// either limit null, only y moves.
	/// </summary>
	void CameraUpdateStandardFreeMovement()
	{
		if (ChapterManager.instance.currentChapter != null)
		{
			if (ChapterManager.instance.currentChapter.rightLimit != null && ChapterManager.instance.currentChapter.leftLimit != null)
			{
				if (PlayerPosition.playerTransform.position.x + (screenSizeHorizontal () - topRightStandard.x * CameraScale ()) < ChapterManager.instance.currentChapter.rightLimit.position.x || ChapterManager.instance.currentChapter.currentState == ChapterState.StandardFreeMovement)
				{
					// Moving left, the view's left edge sits topRightStandard.x (scaled) left of
					// the player; at scale 1, width 71.1 and margin 50, the camera x is the
					// player's x − 14.4.
					if (ArtieMotorController.instance.moveDirection == MoveDirection.Left)
					{
						if (ArtieMotorController.instance.moveState != ArtieMoveState.Idle || ArtieMotorController.instance.moveState != ArtieMoveState.Restricted)
						{
							cameraSetRight = false;
							// Capture the current gap on the first frame in this direction so the
							// switch does not jump the camera.
							if(!cameraSetLeft)
							{
								SetLeftCameraOffset();
								cameraSetLeft = true;
							}

							if(cameraOffsetX != 0)
							{
								// Each frame removes dt × speed of the gap: at 60 fps and speed
								// 2.5, about 4%.
								cameraOffsetX = Mathf.Lerp(cameraOffsetX, 0.0f, Time.deltaTime * cameraTransistionSpeedX);
							}

							transform.position = new Vector3(PlayerPosition.playerTransform.position.x + cameraOffsetX + (screenSizeHorizontal() / 2 - topRightStandard.x * CameraScale()), transform.position.y, transform.position.z);
						}
					}
					else
					{
						if (ArtieMotorController.instance.moveDirection == MoveDirection.Right)
						{
							if (ArtieMotorController.instance.moveState != ArtieMoveState.Idle || ArtieMotorController.instance.moveState != ArtieMoveState.Restricted)
							{
								cameraSetLeft = false;
								if(!cameraSetRight)
								{
									SetRightCameraOffset();
									cameraSetRight = true;
								}

								if(cameraOffsetX != 0f)
								{
									cameraOffsetX = Mathf.Lerp(cameraOffsetX, 0.0f, Time.deltaTime * cameraTransistionSpeedX);
								}

								// Moving right, the left edge sits bottomLeftStandard.x (scaled)
								// left of the player.
								transform.position = new Vector3(PlayerPosition.playerTransform.position.x + cameraOffsetX + (screenSizeHorizontal() / 2 - bottomLeftStandard.x * CameraScale()), transform.position.y, transform.position.z);
							}
						}
					}
				}
				else
				{
					CameraUpdateFreeMovement();
				}
			}
		}
		
		// y eases toward a point that puts the player bottomLeftStandard.y (scaled) above the
		// bottom edge, less panYOffset; this runs even with no chapter current.
		transform.position = new Vector3 (transform.position.x, Mathf.Lerp (transform.position.y, panYOffset + PlayerPosition.playerTransform.position.y + (screenSizeVertical () / 2 - (bottomLeftStandard.y) * CameraScale ()), Time.deltaTime * cameraTransistionSpeedY), transform.position.z);
	}

	void SetLeftCameraOffset()
	{
		// Actual x minus the left-moving target x, so target plus offset equals the present
		// position.
		cameraOffsetX = transform.position.x - PlayerPosition.playerTransform.position.x - (screenSizeHorizontal() / 2 - topRightStandard.x * CameraScale());
	}

	void SetRightCameraOffset()
	{
		cameraOffsetX = transform.position.x - PlayerPosition.playerTransform.position.x - (screenSizeHorizontal() / 2 - bottomLeftStandard.x * CameraScale());
	}

	/// <summary>
	/// Zoomed in to a size of 10, this gives 0.5, halving every Standard margin.
	/// </summary>
	float CameraScale()
	{
		return playerCamera.orthographicSize / defaultCameraZoom;
	}

	/// <summary>
	/// The camera moves only when the player passes a margin and is pushed along; between margins
	/// it stays still. A move that would put the view past rightLimit, or past leftLimit when there
	/// is no previous chapter, is skipped, not clamped.
	/// </summary>
	void CameraUpdateFreeMovement()
	{
		if (PlayerPosition.playerTransform.position.x >= transform.position.x - (screenSizeHorizontal() / 2 - topRightFreeMove.x))
		{
			float desiredCameraPosition = PlayerPosition.playerTransform.position.x + (screenSizeHorizontal() / 2 - topRightFreeMove.x); 
			if (desiredCameraPosition + screenSizeHorizontal() / 2 < ChapterManager.instance.currentChapter.rightLimit.position.x)
			{
				transform.position = new Vector3(desiredCameraPosition, transform.position.y, transform.position.z);
			}
		}
		else if (PlayerPosition.playerTransform.position.x <= transform.position.x - (screenSizeHorizontal() / 2 - bottomLeftFreeMove.x))
		{
			float desiredCameraPosition = PlayerPosition.playerTransform.position.x + (screenSizeHorizontal() / 2 - bottomLeftFreeMove.x); 
			// With a previous chapter the camera may move left past leftLimit.
			if (ChapterManager.instance.previousChapter != null)
			{ 
				transform.position = new Vector3(desiredCameraPosition, transform.position.y, transform.position.z);
			}
			else
			{
				if (desiredCameraPosition - (screenSizeHorizontal () / 2) > ChapterManager.instance.currentChapter.leftLimit.position.x)
				{
					transform.position = new Vector3(desiredCameraPosition, transform.position.y, transform.position.z);
				}
			}
		}
	}
	
	/// <summary>
	/// In the entry ramp the size lerps from default to zoomLevel; in the exit ramp it lerps back;
	/// between the inner bounds it holds zoomLevel. With outer left at 0, inner left at 10 and the
	/// player 4 past outer, t = 0.4.
	/// </summary>
	void UpdateZoom()
	{
		if (PlayerPosition.playerTransform.position.x > currentZoomZone.transform.position.x + currentZoomZone.bottomLeftOuter.x && PlayerPosition.playerTransform.position.x < currentZoomZone.transform.position.x + currentZoomZone.bottomLeftInner.x)
		{
			distanceThroughZone = ((PlayerPosition.playerTransform.position.x) - (currentZoomZone.transform.position.x + currentZoomZone.bottomLeftOuter.x)) / (currentZoomZone.bottomLeftInner.x - currentZoomZone.bottomLeftOuter.x);
			playerCamera.orthographicSize = Mathf.Lerp(defaultCameraZoom, currentZoomZone.zoomLevel, distanceThroughZone);
		}
		else if (PlayerPosition.playerTransform.position.x > currentZoomZone.transform.position.x + currentZoomZone.topRightInner.x && PlayerPosition.playerTransform.position.x < currentZoomZone.transform.position.x + currentZoomZone.topRightOuter.x)
		{
			distanceThroughZone = ((PlayerPosition.playerTransform.position.x) - (currentZoomZone.transform.position.x + currentZoomZone.topRightInner.x)) / (currentZoomZone.topRightOuter.x - currentZoomZone.topRightInner.x);
			playerCamera.orthographicSize = Mathf.Lerp(currentZoomZone.zoomLevel, defaultCameraZoom, distanceThroughZone);
		}
		else
		{
			playerCamera.orthographicSize = currentZoomZone.zoomLevel;	
		}

		// Re-capture the offset every frame against the new scale, so the next follow step starts
		// from the camera's present x.
		if (ArtieMotorController.instance.moveDirection == MoveDirection.Left)
		{
			SetLeftCameraOffset();
		}
		else
		{
			SetRightCameraOffset();
		}
	}

	/// <summary>
	/// A short shake starts at 0.05 units per intensity step and loses 0.008 each frame; intensity
	/// 2 lasts 13 frames. It also cancels any long shake.
	/// </summary>
	public void Shake(int intensity = 1)
	{
		shake_intensity = 0.05f * intensity;
		shake_decay = 0.008f;
		shakeLong = false;
	}

	/// <summary>
	/// Holds full intensity for durationBeforeFade seconds, then decays as Shake does.
	/// </summary>
	public void ShakeLong(int intensity = 1, float durationBeforeFade = 1.0f) {
		shake_intensity = 0.05f * intensity;
		shake_decay = 0.008f;
		timeTillFade = durationBeforeFade;
		shakeLong = true;
	}

	/// <summary>
	/// Converts world units to pixels using the main camera's pixels per unit, rounds, and converts
	/// back: at 27 px per unit, 0.4 units is 10.8 px, which rounds to 11 and gives about 0.4074
	/// units.
	/// </summary>
	public static float RoundToNearestPixel(float unityUnits)
	{
		
		float valueInPixels = (Screen.width / (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x)) * unityUnits;
		valueInPixels = Mathf.Round(valueInPixels);
		float roundedUnityUnits = valueInPixels / 
			(Screen.width / (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x));
		return roundedUnityUnits;
	
		
	}
}
