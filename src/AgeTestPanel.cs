/*
 * Puts a panel or a URL behind a birth-year check typed into an input field. One of the
 * InitializeAnd… methods first sets the mode fields (openPanel, isParentalGate, targetPanel or
 * link) and shows this panel through pausePanelController. OnEnable clears the field and
 * subscribes to its edits, and OnDisable unsubscribes. A four-character entry is parsed and judged
 * as it is typed or when editing ends. Success opens the target panel or the link, and failure
 * returns to the initial widgets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AgeTestPanel : MonoBehaviour
{
    [Header("Preconfig")]
    public PausePanelController pausePanelController;
    public Text ageText;
    public InputField inputField;

    GameObject targetPanel;

    public bool isParentalGate;
    public bool openPanel = true;
    public string link = "";
    public float delayBetweenSuccessResults = 0.2f;
    /// <summary>
    /// Starting at -1 lets the first success through at once, since -1 + 0.2 is below any Time.time
    /// of zero or more.
    /// </summary>
    private float lastTimeSuccessResult = -1;

    private UnityEngine.Events.UnityAction<string> ageEnteredListener;
    private UnityEngine.Events.UnityAction<string> ageValueChangeListener;
	/* It is checked that the user is at least 15 years old. Opens the requested panel, or open an URL. */

    public void OnClickClose()
    {
        pausePanelController.OpenInitialWidgets();
    }

    void OnEnable()
    {
        inputField.text = "";
        // The delegates are kept in fields so that OnDisable removes the same instances that were
        // added here.
        ageEnteredListener = delegate (string value) { OnAgeEntered(value); };
        ageValueChangeListener = delegate (string value) { OnAgeValueChange(value); };
        inputField.onEndEdit.AddListener(ageEnteredListener);
        inputField.onValueChange.AddListener(ageValueChangeListener);
    }

    void OnDisable()
    {
        inputField.onEndEdit.RemoveListener(ageEnteredListener);
        inputField.onValueChange.RemoveListener(ageValueChangeListener);
    }

    void OnAgeValueChange(string enteredString)
    {
        // Reaching four characters judges the entry at once, without waiting for the end of the
        // edit.
        if (enteredString.Length == 4)
        {
            OnAgeEntered(enteredString);
        }
    }

    void OnAgeEntered(string enteredString)
    {
        if ((enteredString.Length != 4))
        { 
            FailAgeTest();
            return;
        }

        int year = 0;
        if (!int.TryParse(enteredString, out year)) 
        {
            FailAgeTest();
            return;
        }

        // Four-digit years before 1900 fail, as do non-numeric strings above.
        if (year < 1900)
        {
            FailAgeTest();
            return;
        }

        DateTime today = DateTime.Today;

        // Age is the plain difference of calendar years: if the current year is Y, entering Y-15
        // gives 15 and passes, while Y-14 fails.
        int age = today.Year - year;
        if (age >= 15)
        {
            // One four-digit entry can be judged twice, on value change and again at end of edit,
            // so successes closer than delayBetweenSuccessResults seconds are dropped, and a
            // dropped one counts as neither success nor failure.
            if (lastTimeSuccessResult + delayBetweenSuccessResults < Time.time)
            {
                lastTimeSuccessResult = Time.time;
                SuccessAgeTest();
            }
                
        }
        else
            FailAgeTest();
    }

    void SuccessAgeTest()
    {
        if (isParentalGate)
        {
            // Clearing the flag sends the analytics event at most once per
            // InitializeAndShowParentalGate call.
            isParentalGate = false;

            int chapter = ChapterManager.instance.GetLatestLevel();
            UnityAnalyticsManager.SendEvent(gameObject, UnityAnalytics.ID.Access_Parental_Area.ToString(), new System.Collections.Generic.Dictionary<string, object>
            {
                { "Chapters finished", chapter },
            });
        }

        if (openPanel)
            pausePanelController.EnableWidget(targetPanel);
        else
        {
            pausePanelController.OpenInitialWidgets();
            Application.OpenURL(link);
        }
    }

    void FailAgeTest()
    {
        pausePanelController.OpenInitialWidgets();
    }

    public void InitializeAndShow(GameObject targetPanel)
    {
        openPanel = true;
        isParentalGate = false;
        this.targetPanel = targetPanel;
        pausePanelController.EnableWidget(gameObject);
    }

    public void InitializeAndShowParentalGate(GameObject targetPanel)
    {
        InitializeAndShow(targetPanel);
        // This is set after InitializeAndShow because that call clears isParentalGate.
        isParentalGate = true;
    }

    public void InitializeAndOpenLink(string link)
    {
        openPanel = false;
        isParentalGate = false;
        this.link = link;
        pausePanelController.EnableWidget(gameObject);
    }

    public void InitializeAndSetupCrosspromotion()
    {
        openPanel = false;
        isParentalGate = false;
        link = ParentalGateData.AstroCatGooglePlayLink;
        pausePanelController.EnableWidget(gameObject);
    }
}
