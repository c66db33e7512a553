/*
 * Turns EasyTouch events into movement commands for the motor controller, following one finger at
 * a time. A finger is taken only by a touch that starts off the UI and off every registered
 * BoxCollider2D. While it is held, the motor gets Walk, then Run once the hold passes 0.3; a tap
 * sends a single Walk. Releasing the followed finger sends TouchUp and clears the follow.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ArtieInputController : MonoBehaviour
{
	
	/// <summary>
	/// Set by a tap; hold events stop sending movement until release clears it.
	/// </summary>
	Gesture currentGesture;
	bool tapOccuring;
	float touchDownTime;
	public static ArtieInputController instance;
	
	List<BoxCollider2D> collidersInGame = new List<BoxCollider2D>();

	/// <summary>
	/// The finger whose gestures drive movement; set to -5 on release.
	/// </summary>
	int currentFingerIndex = 0;
	bool currentIndexSet;
	/// <summary>
	/// Whether the followed touch began over UI or a collider; a TouchDown that began off them
	/// keeps moving even if the finger drifts over them.
	/// </summary>
	bool startedOnUI;

	bool canTouch = false;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnEnable()
	{
		// TouchDown and TouchStart both go to On_Touch, which tells them apart by gesture.type.
		EasyTouch.On_TouchDown += On_Touch;
		EasyTouch.On_TouchStart += On_Touch;
		EasyTouch.On_SimpleTap += On_Tap;
		EasyTouch.On_TouchUp += On_Up;
	}
	
	void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_TouchDown -= On_Touch;
		EasyTouch.On_TouchStart -= On_Touch;
		EasyTouch.On_SimpleTap -= On_Tap;
		EasyTouch.On_TouchUp -= On_Up;
	}
	
	void Update()
	{
		if (EasyTouch.current.type == EasyTouch.EvtType.On_TouchUp)
		{
			
		}
	}
	
	void On_Up(Gesture gesture)
	{
		// Only the followed touch, begun off the interface, sends a release to the motor.
		if (canTouch && gesture.fingerIndex == currentFingerIndex)
		{
			ArtieMotorController.instance.TouchUp ();
		}
		tapOccuring = false;
		touchDownTime = 0;
		if (gesture.fingerIndex == currentFingerIndex)
		{
			canTouch = false;
			currentFingerIndex = -5;
		}
	}

	public void CancelInput()
	{
		canTouch = false;
	}
	
	void On_Touch(Gesture gesture)
	{
		// In car mode, drop the followed touch and ignore the event.
		if (ArtieMotorController.instance.setCarMode)
		{
			canTouch = false;
			return;
		}
		
		// With no followed touch, only a TouchStart off the UI and colliders takes a finger; every
		// other event is ignored.
		if (!canTouch)
		{
			if (gesture.type == EasyTouch.EvtType.On_TouchStart)
			{
				if (NotTouchingAnything(Camera.main.ScreenToWorldPoint(gesture.position), gesture.fingerIndex))
				{
					canTouch = true;
					currentFingerIndex = gesture.fingerIndex;
				}
			}
			else
			{
				return;
			}
		}

		// A new finger starting elsewhere takes over: the timers reset and reachedDestination is
		// set on the motor.
		if (gesture.type == EasyTouch.EvtType.On_TouchStart && currentFingerIndex != gesture.fingerIndex && NotTouchingAnything (Camera.main.ScreenToWorldPoint (gesture.position), gesture.fingerIndex))
		{
			currentFingerIndex = gesture.fingerIndex;
			touchDownTime = 0.0f;
			tapOccuring = false;
			ArtieMotorController.instance.reachedDestination = true;
		}

		if (currentFingerIndex == gesture.fingerIndex)
		{
			if (gesture.type == EasyTouch.EvtType.On_TouchStart)
			{
				if (NotTouchingAnything (Camera.main.ScreenToWorldPoint (gesture.position), gesture.fingerIndex))
				{
					startedOnUI = false;
				}
				else
				{
					startedOnUI = true;
				}
			}
			if (NotTouchingAnything (Camera.main.ScreenToWorldPoint (gesture.position), gesture.fingerIndex) || (gesture.type == EasyTouch.EvtType.On_TouchDown && !startedOnUI))
			{
				// Tap and None events are filtered out here; taps are handled in On_Tap.
				if (gesture.type != EasyTouch.EvtType.On_SimpleTap && gesture.type != EasyTouch.EvtType.None && !tapOccuring)
				{
					if (gesture.type != EasyTouch.EvtType.On_TouchStart)
					{
						// This grows by one frame's delta per TouchDown event, so with one event
						// per frame the command becomes Run after about 0.3 seconds.
						touchDownTime += Time.deltaTime;
						
						if (touchDownTime < 0.3f)
						{
							ArtieMotorController.instance.MovementInput(ArtieInputState.Walk, Camera.main.ScreenToWorldPoint(gesture.position));
						}
						else
						{
							ArtieMotorController.instance.MovementInput(ArtieInputState.Run, Camera.main.ScreenToWorldPoint(gesture.position));
						}
					}
					else
					{
						ArtieMotorController.instance.MovementInput(ArtieInputState.Walk, Camera.main.ScreenToWorldPoint(gesture.position));
					}
				}
			}
		}
	}
	
	void On_Tap(Gesture gesture)
	{
		if (NotTouchingAnything (Camera.main.ScreenToWorldPoint (gesture.position), gesture.fingerIndex) && canTouch)
		{
			// A tap off the interface takes the followed finger; one on it leaves the finger held.
			currentFingerIndex = gesture.fingerIndex;
			tapOccuring = true;
			ArtieMotorController.instance.MovementInput(ArtieInputState.Walk, Camera.main.ScreenToWorldPoint(gesture.position));	
		}
	}

	/// <summary>
	/// Returns false when the mouse pointer or any current touch is over an EventSystem object, or
	/// when the point lies within a registered collider's bounds; z is taken from the collider, so
	/// only x and y count.
	/// </summary>
	bool NotTouchingAnything(Vector2 touchPoint, int fingerID)
	{
		if (EventSystem.current.IsPointerOverGameObject())
		{
			return false;
		}

		for (int i=0;i<Input.touches.Length;i++)
		{
			if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
			{
				return false;
			}
		}

		foreach (BoxCollider2D colliders in collidersInGame)
		{
			if (colliders.bounds.Contains(new Vector3(touchPoint.x, touchPoint.y, colliders.transform.position.z)))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Registering the same object twice adds duplicates, and RemoveColliders removes only one copy
	/// per call.
	/// </summary>
	public void AddColliders(GameObject colliderGameObject)
	{
		foreach (BoxCollider2D colliders in colliderGameObject.GetComponents<BoxCollider2D>())
		{
			collidersInGame.Add(colliders);
		}
	}
	
	public void RemoveColliders(GameObject colliderGameObject)
	{
		foreach (BoxCollider2D colliders in colliderGameObject.GetComponents<BoxCollider2D>())
		{
			collidersInGame.Remove(colliders);
		}
	}
}
