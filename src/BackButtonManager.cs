/*
 * Holds references to a TimeMachineUI and a PaywallCanvasController; its Update has an empty body.
 */
using UnityEngine;

public class BackButtonManager : MonoBehaviour
{
	public TimeMachineUI timeMachineUI;
	public PaywallCanvasController paywallCanvasController;

	void Update()
	{

	}
}
