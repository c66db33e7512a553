using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class controls the opening and closing of the pause menu.
/// There is only one of these in the scene and other scripts reach it through the static Instance.
/// </summary>
public class PauseMenuManager : MonoBehaviour 
{
	public GameObject parentPanel;		// This is the parent of the pause menu seen in the hierarchy.
    
    public IngamePanelController ingamePanelController;
	public PausePanelController pausePanelController;
    public GameObject map;              // Used to check if a story is viewing the map.
    public GameObject loadingScreen;    // Used to check if the loading menu is open.
	public static bool pauseActive;

    public static PauseMenuManager Instance;    // A reference to the script instance so any script can find it.

    
    /// <summary>
    /// Instance is set in Awake so that other scripts can use it from their own Start.
    /// </summary>
    void Awake()
    {
        // Set the static instance to this instance.
        Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
		pauseActive = false;
		// On the first launch both sound settings default to on, and the pause panel opens in
		// cutscene mode with reset hidden in place of the in-game button.
		if (!PlayerPrefsManager.GetBoolean ("firstTimePauseMenu"))
		{
			PlayerPrefsManager.SetBoolean("SFX", true);
			PlayerPrefsManager.SetBoolean("music", true);
			ingamePanelController.gameObject.SetActive(false);
			pausePanelController.gameObject.SetActive (true);
			pausePanelController.OpenInitialWidgets ();
			pausePanelController.resetButton.SetActive(false);
			pausePanelController.firstTimeLogin = true;

		}
		else
		{
			ingamePanelController.gameObject.SetActive (true);
			pausePanelController.gameObject.SetActive (false);
		}
    }
    
    /// <summary>
    /// Each frame the whole pause UI is hidden while drawing, customizing, viewing the map,
    /// loading, or while the cutscene bars are out or moving in.
    /// </summary>
    void Update()
    {
        // If the map is open, or the loading menu itself is open disable the Pause Menu UIs.
        if (DrawingManager.GetInstance().isDrawing 
            || DrawingManager.GetInstance().isCustomizingMode 
            || map.activeSelf 
            || loadingScreen.activeSelf || (!CutSceneController.instance.barsOut && CutSceneController.instance.barsTransitioning) || (CutSceneController.instance.barsOut))
        {
            parentPanel.SetActive(false); // Even safer as disabling the parent should disable the children as well.
        }
        // Otherwise enable them.
        else
        {
            parentPanel.SetActive(true);
        }
    }

	/// <summary>
	/// Swaps the in-game panel for the pause panel and switches music and ambience to the pause
	/// tracks. Close reverses each step.
	/// </summary>
	public void OpenPauseMenu()
	{
		pauseActive = true;
		ingamePanelController.gameObject.SetActive (false);
		pausePanelController.gameObject.SetActive (true);
		pausePanelController.Open ();

        BackgroundMusicController.instance.ChangeAudio(AudioTrackType.Pause);
        BackgroundAmbienceController.instance.ChangeAudio(AudioTrackType.Pause);
    }
	public void Close()
	{
		pauseActive = false;
		ingamePanelController.gameObject.SetActive (true);
		ingamePanelController.Open ();
		pausePanelController.gameObject.SetActive (false);

        BackgroundMusicController.instance.ReturnToBackgroundMusic();
        BackgroundAmbienceController.instance.ReturnToBackgroundMusic();

		if (pausePanelController.firstTimeLogin)
		{
			pausePanelController.firstTimeLogin = false;
			
		}
	}
}
