/*
 * Each frame, Escape runs the action chosen by backType through pausePanelController. The check is
 * skipped while an assigned blocking object is active.
 */
using UnityEngine;

public class BackButtonController : MonoBehaviour {

    [System.Serializable]
    public enum BackType { Close_Menu, To_Widget, InitialWidget, Close_App } 

    public GameObject widgetToOpen;
    public BackType backType = BackType.InitialWidget;
    public GameObject workIfObjectDeactivated = null;

    [Header("Preconfig")]
    public PausePanelController pausePanelController;

	// Use this for initialization
	void Start ()
    {
	}
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With no object assigned, the handler always runs, and with one assigned it runs only
            // while that object is inactive.
            if (workIfObjectDeactivated != null && workIfObjectDeactivated.activeSelf)
                return;

            switch (backType)
            {
                case BackType.Close_Menu:
                    pausePanelController.pauseMenuManager.Close();
                    break;

                case BackType.To_Widget:
                    // To_Widget needs widgetToOpen to be assigned in the inspector.
                    pausePanelController.EnableWidget(widgetToOpen);
                    break;
                case BackType.InitialWidget:
                    pausePanelController.OpenInitialWidgets();
                    break;
                case BackType.Close_App:
                    Application.Quit();
                    break;

                default:
                    break;
            }
        }
	}
}
