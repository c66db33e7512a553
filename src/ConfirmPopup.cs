/*
 * Resets the game by clearing the stored preferences first and then the save data.
 */
using UnityEngine;

public class ConfirmPopup : MonoBehaviour
{
    [Header("Preconfig")]
    public PausePanelController pausePanelController;



    public void OnConfirmReset()
    {
        PlayerPrefsManager.ResetGame();
        SaveLoadManager.instance.ResetGame();
    }
}
