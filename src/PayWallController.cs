/*
 * Registers a static instance on Awake and shows the paywall root if the current build type is in
 * the list and no purchase is saved for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayWallController : MonoBehaviour
{
    public static PayWallController instance;
    public GameObject paywallRoot;
    public List<BuildType> buildTypesToActivateFor;

    private void Awake() {
        instance = this;
        for (int i = 0; i < buildTypesToActivateFor.Count; i++) {
			// PaymentModelManager.instance must already be set when this Awake runs.
			if (buildTypesToActivateFor[i] == PaymentModelManager.instance.currentBuildType && !SaveLoadManager.instance.LoadIAP(buildTypesToActivateFor[i])) {
				paywallRoot.SetActive(true);
				break;
			}
        }
    }
}
