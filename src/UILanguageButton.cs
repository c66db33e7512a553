using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the button image tint onto the label text.
/// </summary>
public class UILanguageButton : MonoBehaviour
{
    public UISelectLanguage selectLanguage;
    public Text textNameLanguage;
    public Color textNormalColor = Color.white;
    public Color textHighlightedColor = Color.white;
    private int index;
    private Button button;

    // Use this for initialization
    void Start()
    {
        // Start assumes a Button on the same object; without one, Update throws.
        button = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        // Any image tint other than pure white counts as highlighted.
        if (button.image.color != Color.white)
        {
            textNameLanguage.color = textHighlightedColor;
        }
        else
        {
            textNameLanguage.color = textNormalColor;
        }
    }

    /// <summary>
    /// Only the index is stored; key is not kept.
    /// </summary>
    public void SetButton(int index, string key)
    {
        this.index = index;
    }

    public void OnClick()
    {
        selectLanguage.OnSelectLanguage(this.index);
    }
}
