/*
 * Runs the expandable map panel, which MakeLarge toggles open and closed. Each frame, Update moves
 * transitionTime toward 1 or 0 and resizes the panel from 200×140 to its parent's size with a sine
 * ease. The destination buttons fade with it and become clickable only when the panel is fully
 * open. Update also hides the map button while drawing or customizing, while cutscene bars are out
 * or moving, while the pause panel is open, or when fewer than three levels are done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TimeMachineUI : MonoBehaviour {

	public List<GameObject> destinationButtons = new List<GameObject>();
	public Transform destinationButtonParent;
	private RectTransform rt;
	private bool active;
	
	private Color white = new Color(1f, 1f, 1f, 1f);
	private Color whiteAlpha = new Color(1f, 1f, 1f, 0f);

	public float transitionSpeed = 2f;
	private float transitionTime;

	private Vector2 startSize = new Vector2(200f, 140f);
	
	private bool buttonsActive;
	public GameObject showMapButton;
	public GameObject pausePanel;
	public GameObject helperMapButton;
	
	private bool waitingAnimation;

	public Animator animator;

	void Awake() {
		rt = GetComponent<RectTransform>();
	}

	public void DisableDelayed() {

		// Ignores presses while the 0.3 s press animation is pending, so only one close is queued.
		if (!waitingAnimation) {
		
			animator.Play("Pressed");
			StartCoroutine(Delayed());	
		}
	}

	private IEnumerator Delayed() {

		waitingAnimation = true;
		yield return new WaitForSeconds(.3f);
		waitingAnimation = false;
		Disable();
	}

	public void Disable() {

		active = false;
		destinationButtonParent.gameObject.SetActive(active);
	}

	public void MakeLarge() {

		active = !active;

		destinationButtonParent.gameObject.SetActive(active);

		PlayerPrefsManager.SetBoolean("firstClickMap", true);

		helperMapButton.SetActive(false);

		int latestLevel = ChapterManager.instance.GetLatestLevel();

		UnityAnalyticsManager.SendEvent(
			this.gameObject, 
			UnityAnalytics.ID.Select_Map.ToString(), 
			new Dictionary<string, object>() {
				{ "Chapters finished", latestLevel }
			});
	}


	void OnEnable() {

	}
	void Update() {

		if (Input.GetKeyDown(KeyCode.Escape)) {

			Disable();

		}
		if (DrawingManager.GetInstance().isDrawing || DrawingManager.GetInstance().isCustomizingMode || (!CutSceneController.instance.barsOut && CutSceneController.instance.barsTransitioning) || CutSceneController.instance.barsOut || pausePanel.activeSelf || ChapterManager.instance.GetLatestLevel() < 3) {

			showMapButton.SetActive(false);
		}
		else {

			showMapButton.SetActive(true);
		}

		if (active) {
		
			if (transitionTime < 1f) {

				// With transitionSpeed 2, the panel opens or closes in 0.5 s.
				transitionTime += Time.deltaTime * transitionSpeed;
				
			}
			else {
			
				transitionTime = 1f;

			}
		}
		else if (transitionTime > 0f) {

			// May step below 0; the next frame's else branch clamps it, and Lerp clamps in the
			// meantime.
			transitionTime -= Time.deltaTime * transitionSpeed;

		}
		else {

			transitionTime = 0f;
		}

		// Sine easing front-loads the growth: halfway through the transition, the panel is about
		// 71% of the way to full size.
		rt.sizeDelta = Vector2.Lerp(startSize, new Vector2(transform.parent.GetComponent<RectTransform>().rect.width, transform.parent.GetComponent<RectTransform>().rect.height), Mathf.Sin(Mathf.PI/2f * transitionTime));

		if (active && transitionTime >= 1f) {

			ActivateButtons();

		}
		else {

			DeactivateButtons();

		}

		TransitionButtons(transitionTime);


	}

	private void ActivateButtons() {
	
		// buttonsActive makes this run only when the state changes, not every frame.
		if (!buttonsActive) {

			foreach (GameObject go in destinationButtons) {

				go.GetComponent<Button>().interactable = true;
			}

			buttonsActive = true;
		}
	}

	private void DeactivateButtons() {

		if (buttonsActive) {

			foreach (GameObject go in destinationButtons) {

				go.GetComponent<Button>().interactable = false;
			}

			buttonsActive = false;

		}

	}

	private void TransitionButtons(float buttonTransitionTime) {

		// Button alpha follows transitionTime linearly while the panel size eases.
		float alphaValue = Mathf.Lerp(0, 1f, buttonTransitionTime);

		for(int i = 0; i < destinationButtons.Count; i++) {
			
			destinationButtons[i].GetComponent<Image>().color = new Color(
				destinationButtons[i].GetComponent<Image>().color.r,
				destinationButtons[i].GetComponent<Image>().color.g,
				destinationButtons[i].GetComponent<Image>().color.b,
				alphaValue);

		}


	}







}
