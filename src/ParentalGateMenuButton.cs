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
    /// Only writes pageKey to the log.
    /// </summary>
    public void OpenPage()
    {
        Debug.Log("OpenPage! " + pageKey);
    }

    public void SetContent(string headerText)
    {
    }


}
