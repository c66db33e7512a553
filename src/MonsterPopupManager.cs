/*
 * Shows a monster popup after a timed wait and hides it again, driven from Update by two
 * timestamps. The wait that startTimePopup starts ends by showing the popup, unless drawing,
 * customizing, the map, the loading map, the pause panel, a drawing celebration or level 1 blocks
 * it; a block restarts the wait. startTimePopupVisible limits how long the popup stays up.
 * buttonTween is a toggle, so each show and each hide flips it once. Instance holds the last
 * object to run Awake.
 */
using UnityEngine;
using System.Collections;

public class MonsterPopupManager : MonoBehaviour
{
    public static MonsterPopupManager Instance;



    public delegate void OnShowPopupDelegate();
    public OnShowPopupDelegate OnShowPopup;

    public EasyTween buttonTween;

    public bool isPopupVisible = false;
    public bool disabled = false;
    
    private float previousTweenDuration;

    public GameObject map = null;
    public GameObject loadingMap = null;
    public GameObject pausePanel = null;
	
    [System.NonSerialized]
    public bool monsterAlreadyAppeared = false;

    private float startTimePopup = -1;
    public float delayPopup = 30;
    public float delayPopupVisible = 5;
    private float startTimePopupVisible = -1;
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // Start overrides the inspector value with 30 seconds.
        delayPopup = 30;
        
        Reset();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // While disabled, neither timer is checked; DisablePopup(false) resumes with a fresh wait
        // through Reset.
        if (!disabled)
        {
            if (!isPopupVisible)
            {
                // Case no popup visible:
                if (0 <= startTimePopup && startTimePopup + delayPopup < Time.time)
                {
                    // If customization/drawing/map active we dont want to show the monster popup
                    if (DrawingManager.GetInstance().isDrawing || DrawingManager.GetInstance().isCustomizingMode || map.activeSelf || loadingMap.activeSelf || pausePanel.activeSelf || ArtieAnimationController.instance.isCelebratingDrawing || ChapterManager.instance.GetLatestLevel() == 1)
                        Reset();
                    else
                        ShowMonstePopup();
                }
            }
            else
            {
                // A blocking view hides the popup at once, and HidePopup restarts the wait for the
                // next showing.
                if (DrawingManager.GetInstance().isDrawing || DrawingManager.GetInstance().isCustomizingMode || map.activeSelf || loadingMap.activeSelf || pausePanel.activeSelf)
                    HidePopup();

                // Case popup visible:
                if (0 <= startTimePopupVisible && startTimePopupVisible + delayPopupVisible < Time.time && !ArtieAnimationController.instance.isCelebratingDrawing)
                    HidePopup();
            }
        }
    }

    public void DisablePopup(bool disabled)
    {
        this.disabled = disabled;
        // The coroutine runs synchronously up to its first yield, so the tween duration is already
        // zero when Reset closes an open popup. This makes the close instant, and the duration
        // returns two frames later.
        StartCoroutine(TimerRestoreDuration());
        Reset();
    }
    public void ShowMonstePopup()
    {
        if (isPopupVisible)
            return;

        if (OnShowPopup != null)
            OnShowPopup();

        // Reset closes the tween if it is open and restarts the wait, so the toggle below always
        // opens it.
        Reset();

        isPopupVisible = true;
        startTimePopupVisible = Time.time;

        buttonTween.OpenCloseObjectAnimation();
        ArtieCameraController.instance.ShakeLong(3, 2.5f);
        BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.monsterPopupSFX, 1f);
    }


    private void HidePopup()
    {
        buttonTween.OpenCloseObjectAnimation();
        startTimePopup = Time.time;
        isPopupVisible = false;
    }

    void Reset()
    {
        startTimePopup = Time.time;
        startTimePopupVisible = -1;
        isPopupVisible = false;

        // Toggling only when opened keeps Reset from ever opening a closed popup.
        if (buttonTween.IsObjectOpened())
            buttonTween.OpenCloseObjectAnimation();
    }

    public void MonsterAppears()
    {
        monsterAlreadyAppeared = true;
    }

    IEnumerator TimerRestoreDuration()
    {
        // A restore still pending has zeroed the duration: the saved one is kept.
        if (buttonTween.GetAnimationDuration() != 0)
            previousTweenDuration = buttonTween.GetAnimationDuration();
        buttonTween.SetAnimatioDuration(0);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        buttonTween.SetAnimatioDuration(previousTweenDuration);
    }
}
