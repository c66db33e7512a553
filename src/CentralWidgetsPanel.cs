/*
 * Hides every central widget for cutscene mode and shows them all again for normal mode.
 */
using UnityEngine;

public class CentralWidgetsPanel : MonoBehaviour
{
    public GameObject[] centralWidgets;

    public void EnableWidgetsCutsceneMode()
    {        
        for (int i = 0; i < centralWidgets.Length; i++)
            centralWidgets[i].SetActive(false);
    }
    public void EnableWidgetsNormalMode()
    {
        for (int i = 0; i < centralWidgets.Length; i++)
            centralWidgets[i].SetActive(true);
    }
}
