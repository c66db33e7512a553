using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RequireComponent keeps a Button on this object.
/// </summary>
[RequireComponent(typeof(Button))]
public class ParentalGateMenuButton : MonoBehaviour
{
    public delegate void OpenParentalGatePage(string key, Color headerColor, Color textColor, Color linkColor);
    public string pageKey;

    public Color linkColor;
    public Color headerBackgroudColor;
    public Color headerTextColor;
    


    void Start()
    {
        
    }

    /// <summary>
    /// Opens the page in the pause panel's text panel: its header and content are the terms
    /// pageKey + "_Header" and pageKey + "_Content".
    /// </summary>
    public void OpenPage()
    {
        GetComponentInParent<PausePanelController>().OpenSimpleTextPanel(headerTextColor, headerBackgroudColor, linkColor, I2.Loc.ScriptLocalization.Get(pageKey + "_Header"), I2.Loc.ScriptLocalization.Get(pageKey + "_Content"));
    }

    public void SetContent(string headerText)
    {
    }


}
