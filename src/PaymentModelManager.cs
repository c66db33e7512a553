/*
 * Exposes the current build type through a static instance and passes purchase results on: success
 * sets the paywall canvas to success and hides the pause menu's pay button, the paywall root and
 * Artie's paywall bubble, while failure shows the fail state.
 */
using UnityEngine;

public class PaymentModelManager : MonoBehaviour
{
    public static PaymentModelManager instance;
    public BuildType currentBuildType;

    public PaywallCanvasController pcc;
    public PausePanelController ppc;
    private void Awake()
    {
        instance = this;
    }

	public void PaymentSuccessful() {
		pcc.SetStateAllPaymentSuccess();
        ppc.payButton.SetActive(false);
        if (PayWallController.instance.paywallRoot != null) {
            PayWallController.instance.paywallRoot.SetActive(false);
        }
        ArtieMotorController.instance.GetComponent<SpeechBubbleController>().SetStatePayWall(false);

    }
	public void PaymentUnSuccessful() {
		pcc.SetStateAllPaymentFail();
	}
}
