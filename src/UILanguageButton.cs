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
    /// Stores the index and shows the language's name, the translation of key.
    /// </summary>
    public void SetButton(int index, string key)
    {
        this.index = index;
        textNameLanguage.text = I2.Loc.ScriptLocalization.Get(key);
    }

    public void OnClick()
    {
        selectLanguage.OnSelectLanguage(this.index);
    }
}
