/*
 * Drives a paywall overlay. Each SetState method toggles one panel together with the grey overlay.
 * Closing the success or internet popups also closes the main panel, and closing a main panel that
 * was opened from pause reopens the pause widgets. A four-digit birth year gates the purchase
 * call. Escape closes the topmost open popup in a fixed order, or opens the pause menu when
 * nothing is open.
 */
using System;
using UnityEngine.UI;
using UnityEngine;


public class PaywallCanvasController:MonoBehaviour{

	public GameObject root;
	public GameObject agePopup;
	public GameObject buyButton;
	public GameObject greyOverlay;
	public GameObject successPanel;
	public GameObject failPanel;
	public GameObject internetPopup;
    public InputField ageInput;
	public Text buyText;

	public PausePanelController ppc;
	/// <summary>
	/// Set by SetStateMainPanelFromPause and cleared after the one close that returns to the pause
	/// widgets.
	/// </summary>
	bool cameFromPause;

	void Awake(){
		// Stops the Android back button from quitting, so Update can handle it as Escape.
		Input.backButtonLeavesApp = false;
	}

	public void SetStateAllPaymentSuccess(){
		agePopup.SetActive (false);
		buyButton.SetActive (false);
		failPanel.SetActive (false);
		internetPopup.SetActive (false);

		greyOverlay.SetActive (true);
		successPanel.SetActive (true);
	}

	public void SetStateAllPaymentFail(){
		agePopup.SetActive (false);
		failPanel.SetActive (true);
		internetPopup.SetActive (false);

		greyOverlay.SetActive (true);
		successPanel.SetActive (false);

	}

	public void SetStateAgePopUp(bool state){
		agePopup.SetActive (state);
		greyOverlay.SetActive (state);
	}

	public void SetStateSuccessPanel(bool state){
		successPanel.SetActive (state);
		greyOverlay.SetActive (state);
		if (state == false) {
			SetStateMainPanel (state);	
		}
	}

	public void SetStateFailPanel(bool state){
		failPanel.SetActive (state);
		greyOverlay.SetActive (state);
	}

	public void SetStateMainPanel(bool state){
		HandleSetStateMainPanel (state);
	}

	public void SetStateMainPanelFromPause (bool state){
		cameFromPause = true;
		HandleSetStateMainPanel (state);
	}

	void HandleSetStateMainPanel(bool state){
		// With no connection, opening shows the internet popup, but root is still activated.
		// Otherwise the price label refreshes, even when closing.
		if (state && Application.internetReachability == NetworkReachability.NotReachable) {
			SetStateInternetPopup (true);
		} else {
			buyText.text = I2.Loc.ScriptLocalization.PW_BuyFor + " " + Purchaser.instance.GetPrice (Purchaser.productID_Android_v1);
		}
		root.SetActive (state);
		if (state == false && cameFromPause) {
			ppc.OpenInitialWidgets ();
			cameFromPause = false;
		}
	}

	public void SetStateInternetPopup(bool state){
		internetPopup.SetActive (state);
		greyOverlay.SetActive (state);
		if (state == false) {
			SetStateMainPanel (state);
		}
	}

	public void AgeTestComplete(){
		// The purchase runs only while the popup is still open. The input is cleared and the popup
		// closed either way.
		if (PassAgeCheck () == AgeCheckResult.Pass && agePopup.activeSelf == true) {
			Purchaser.instance.BuyNonConsumable ();
			Debug.Log ("passed");
		}
		ageInput.text = string.Empty;
		SetStateAgePopUp (false);
	}

	public void AgeTestUpdate(){
		// A wrong length (FailLength) returns no result here and leaves the popup open. Only a
		// definite Pass or Fail clears and closes it.
		if (PassAgeCheck () == AgeCheckResult.Pass && agePopup.activeSelf == true) {
			Purchaser.instance.BuyNonConsumable ();
			Debug.Log ("passed");
			ageInput.text = string.Empty;
			SetStateAgePopUp (false);
		} else if (PassAgeCheck () == AgeCheckResult.Fail && agePopup.activeSelf == true) {
            ageInput.text = string.Empty;
			SetStateAgePopUp (false);
		}
	}

	AgeCheckResult PassAgeCheck(){
		// Needs exactly four characters that parse to an integer of at least 1900. "-123" is four
		// characters but fails at the 1900 check.
		if (ageInput.text.Length != 4) {
			return AgeCheckResult.FailLength;
		} else {
			int year = 0;
			if(int.TryParse (ageInput.text, out year)==false){
				return AgeCheckResult.Fail;
			}
			if (year < 1900) {
				return AgeCheckResult.Fail;
			}
			DateTime today = DateTime.Today;
			// Age counts calendar years only, so a birth year 15 below the current year passes and
			// 14 below fails.
			int age = today.Year - year;
			if (age >= 15) {
				return AgeCheckResult.Pass;
			} else {
				return AgeCheckResult.Fail;
			}
		}
	}

	void Update(){
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Popups are checked in order: age, success, fail, internet, then the main panel. Only
            // the first open one closes.
            if(agePopup.activeSelf){
				SetStateAgePopUp(false);
			}else if(successPanel.activeSelf){
				SetStateSuccessPanel(false);
			}else if(failPanel.activeSelf){
				SetStateFailPanel(false);
			}else if(internetPopup.activeSelf){
				SetStateInternetPopup(false);
			}else if(root.activeSelf){
				SetStateMainPanel(false);
			}else if(!root.activeSelf && PauseMenuManager.Instance.ingamePanelController.gameObject.activeInHierarchy && !DrawingManager.GetInstance().isDrawing && !DrawingManager.GetInstance().isCustomizingMode)
			{
                PauseMenuManager.Instance.OpenPauseMenu();
			}
        }
	}
}
