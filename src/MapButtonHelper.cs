/*
 * Handles a map button: a press plays the Pressed animation and, after 0.3 seconds, opens the time
 * machine view if the game is unlocked, otherwise the paywall's main panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapButtonHelper : MonoBehaviour
{
	public TimeMachineUI tmUI;
	public PaywallCanvasController pcc;
	bool waitingAnimation;
    public Animator animator;

	public void OnClickWithDelay()
	{
        // Presses made during the delay are ignored.
        if (!waitingAnimation) {
            animator.Play("Pressed");
			StartCoroutine(Delayed());
		}
	}

	IEnumerator Delayed()
	{
		waitingAnimation = true;

		yield return new WaitForSeconds(.3f);
		waitingAnimation = false;
		OnClick();
    }

	public void OnClick()
	{
        // A Premium build counts as unlocked even without a saved purchase.
        if (SaveLoadManager.instance.LoadIAP(PaymentModelManager.instance.currentBuildType) || PaymentModelManager.instance.currentBuildType == BuildType.Premium) {
            tmUI.MakeLarge();
        } else {
            pcc.SetStateMainPanel(true);
        }
    }
}
