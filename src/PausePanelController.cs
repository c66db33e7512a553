/*
 * Switches which pause-menu widgets are visible. Every Open or Enable method first hides the full
 * widget list and then shows its own set. While the "firstTimePauseMenu" preference is false, the
 * initial widgets use the cutscene layout. OnCloseCutscene sets that preference, sends the
 * character walking and closes the menu through the pause menu manager.
 */
using UnityEngine;
using UnityEngine.UI;
public class PausePanelController : MonoBehaviour 
{
	public PauseMenuManager pauseMenuManager;

	public GameObject openButton;
	public GameObject centralWidgetsPanel;
	public CentralWidgetsPanel centralWidgets;
	public GameObject resetButton;
	public GameObject titlePanel;
	public GameObject ageTestPanel;
	public GameObject parentalPanel;
	public GameObject simpleTextPanel;
	public SimpleTextPanel simpleTextPanelScript;
	public GameObject alert;
	public AlertPopup alertPopupScript;
	public GameObject languageDropDown;
	public GameObject rateMePanel;
	public GameObject crosspromoButton;
	public GameObject crosspromoPanel;
    public GameObject confirmPanel;
    public GameObject payButton;
    public Image backgroundImage;
    public GameObject closeCutsceneButton;

    [Header("Debug")]
    public bool firstTimeLogin;

    public void Open()
    {
        OpenInitialWidgets();
    }

    public void Close()
    {
        pauseMenuManager.Close();
    }

    public void OnClickForParents()
    {
        EnableWidget(ageTestPanel);
    }

    // De acuerdo a tu juego, activas y desactivas los widgets de acuerdo a tu interfaz
    public void EnableWidget(GameObject widget)
    {
        // resetButton and backgroundImage are not in the hide list, so they keep whatever state
        // they had.
        DeactivateAllWidget();

        widget.SetActive(true);
    }

    public void EnableWidgets(GameObject[] widgets)
    {
        DeactivateAllWidget();

        // An empty array leaves every widget hidden.
        for(int i = 0; i < widgets.Length; i++)
            widgets[i].SetActive(true);
    }

    public void DeactivateAllWidget()
    {
        centralWidgetsPanel.SetActive(false);
        titlePanel.SetActive(false);
        openButton.SetActive(false);
        ageTestPanel.SetActive(false);
        parentalPanel.SetActive(false);
        simpleTextPanel.SetActive(false);
        alert.SetActive(false);
        languageDropDown.SetActive(false);
        rateMePanel.SetActive(false);
        crosspromoButton.SetActive(false);
        crosspromoPanel.SetActive(false);
        confirmPanel.SetActive(false);
        payButton.SetActive(false);
        closeCutsceneButton.SetActive(false);
    }

    public void OpenParentalPanel()
    {
        EnableWidget(parentalPanel);
    }

    public void OpenInitialCutSceneWidgets()
    {
        DeactivateAllWidget();

        centralWidgetsPanel.SetActive(true);
        centralWidgets.EnableWidgetsCutsceneMode();
        openButton.SetActive(true);
        titlePanel.SetActive(true);
        closeCutsceneButton.SetActive(true);
        // A background alpha of 0.001 makes it nearly invisible in cutscene mode, compared with
        // about 0.39 (100/255) black in normal mode.
        backgroundImage.color = new Color(1f, 1f, 1f, 0.001f);
    }

    public void OpenInitialWidgets()
    {
        // The preference stays false until OnCloseCutscene sets it, so until then each opening
        // shows the cutscene layout.
        if (!PlayerPrefsManager.GetBoolean("firstTimePauseMenu"))
        {
            OpenInitialCutSceneWidgets();
        }
        else
        {
            DeactivateAllWidget();

            openButton.SetActive(true);
            centralWidgetsPanel.SetActive(true);
            centralWidgets.EnableWidgetsNormalMode();
            titlePanel.SetActive(true);
            // In normal mode the rate-me panel is always hidden, and each opening logs this
            // warning.
            Debug.LogWarning("For now rate me in android will be disabled.");
            rateMePanel.SetActive(false);
            crosspromoButton.SetActive(true);


            if (firstTimeLogin)
            {
                resetButton.SetActive(false);
            }
            else
            {
                resetButton.SetActive(true);
            }

            // The pay button is hidden once a purchase is recorded for the current build type, or
            // when the build is FullAd.
            if (SaveLoadManager.instance.LoadIAP(PaymentModelManager.instance.currentBuildType) || PaymentModelManager.instance.currentBuildType == BuildType.FullAd)
    {
       payButton.SetActive(false);
    }
            else
            {
                payButton.SetActive(true);
            }
      backgroundImage.color = new Color(0f,0f,0f, 100f / 255f);     
          
    
        }
       

        
    }

    public void OpenSimpleTextPanel(Color headerTextColor, Color headerBackgroundColor, Color linkTextColor, string header, string content)
    {
        DeactivateAllWidget();
        simpleTextPanel.SetActive(true);
        simpleTextPanelScript.Initialize(headerTextColor, headerBackgroundColor, linkTextColor, header, content);
    }

    public void OnCloseSimpleTextPanel()
    {
        DeactivateAllWidget();
        // Closing the text panel goes back to the parental panel, not to the initial widgets.
        parentalPanel.SetActive(true);
    }

    public void OpenCrosspromoPanel()
    {
        DeactivateAllWidget();
        crosspromoPanel.SetActive(true);
    }

    /// <summary>
    /// This method being called by the close button to close the CutScene and enable player update only the
    /// first time that this button was pressed.
    /// </summary>
    public void OnCloseCutscene()
    {
        // Acts only once. After the preference is set, later presses do nothing, and presses
        // before the cutscene finishes are ignored.
        if(InitialCutscene.finished && !PlayerPrefsManager.GetBoolean ("firstTimePauseMenu"))
    {
            PlayerPrefsManager.SetBoolean("firstTimePauseMenu", true);

            // Sends the character walking toward the latest touch, or the mouse when no touch is
            // active, converted to world space.
            ArtieMotorController.instance.MovementInput(ArtieInputState.Walk, Camera.main.ScreenToWorldPoint(Input.touchCount > 0 ? (Vector3)Input.touches[Input.touchCount-1].position : Input.mousePosition));
            
            // Hands off to PauseMenuManager.Close, which reactivates the in-game panel and clears
            // firstTimeLogin.
            this.Close();
        }
    }
}
