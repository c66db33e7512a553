/*
 * Puts the localized text for a translation key into alertText.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPopup : MonoBehaviour
{

    public Text alertText;

    public void SetupText(string translationKey)
    {
        alertText.text = I2.Loc.ScriptLocalization.Get(translationKey);
    }

}
