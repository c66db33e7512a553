/*
 * On enable, shows the time machine buttons for levels already reached and hides the others. It
 * also toggles the footprint that follows each button in the same way.
 */
using UnityEngine;

public class MapPanel : MonoBehaviour
{

    public Color enableColor;
    public Color disableColor;

    public bool debugMode = false;
    public TimeMachineButton[] buttons;
    public GameObject[] footprintMonster;



    void OnEnable()
    {
        // Resetting debugMode here means the per-level branch below is the one that runs on every
        // enable.
        debugMode = false;

        int level = ChapterManager.instance.GetLatestLevel();

        for (int i = 0; i < buttons.Length; i++)
        {

            if (!debugMode)
            { 
                // With level 3 and 5 buttons, buttons 0–2 and footprints 1–3 are shown, while
                // buttons 3–4 and footprint 4 are hidden. footprintMonster[0] is never changed,
                // and the array needs at least buttons.Length entries.
                if (i < level)
                {
                    buttons[i].gameObject.SetActive(true);
                    if (i < buttons.Length - 1)
                        footprintMonster[i + 1].gameObject.SetActive(true);
                }
                else
                {
                    buttons[i].gameObject.SetActive(false);
                    if (i < buttons.Length - 1)
                        footprintMonster[i+1].gameObject.SetActive(false);
                }
            }
            else
            {
                buttons[i].gameObject.SetActive(true);
                if (i < buttons.Length - 1)
                    footprintMonster[i + 1].gameObject.SetActive(true);
            }

        }
    }
}
