using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A parents' text page: a coloured header over a block of content, with its links in the link
/// colour.
/// </summary>
public class SimpleTextPanel : MonoBehaviour
{
    public Text headerText;
    public Image headerBackground;
    public Text contentText;
    public Text[] linkTexts;

    public void Initialize(Color headerTextColor, Color headerBackgroundColor, Color linkTextColor, string header, string content)
    {
        headerText.text = header;
        headerText.color = headerTextColor;
        headerBackground.color = headerBackgroundColor;
        contentText.text = content;

        for (int i = 0; i < linkTexts.Length; i++)
        {
            linkTexts[i].color = linkTextColor;
        }
    }
}
