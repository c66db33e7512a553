/*
 * Runs a language dropdown: on enable it finds the current language among eight fixed codes and
 * fills the buttons with the others. OnClick toggles the Animator's open and close flags and shows
 * or hides icon 0.3 s later. Choosing a language sets the localization code, lowers the stored
 * rateApp counter by one and reloads the current scene half a second later; actived allows only
 * one choice per component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UISelectLanguage : MonoBehaviour
{
    public Animator animator;
    private bool opened;
    public int selectedIndex;
    public class ItemLanguage
    {
        public int index;
        public string language;
        public string key;
        public ItemLanguage(int index, string language)
        {
            this.index = index;
            this.language = language;
            // For example, "fr" gets the term key "language_fr".
            key = "language_" + language;
        }
    }
    public GameObject icon;
    ItemLanguage[] itemLanguageList;    

    public Text selectedButton;
    bool actived = true;

    public UILanguageButton[] languageButtons;

    void OnEnable()
    {
        itemLanguageList = new ItemLanguage[8];
        itemLanguageList[0] = new ItemLanguage(0, "en_gb");
        itemLanguageList[1] = new ItemLanguage(1, "en");
        itemLanguageList[2] = new ItemLanguage(2, "es");
        itemLanguageList[3] = new ItemLanguage(3, "pt");
        itemLanguageList[4] = new ItemLanguage(4, "de");
        itemLanguageList[5] = new ItemLanguage(5, "fr");
        itemLanguageList[6] = new ItemLanguage(6, "ru");
        itemLanguageList[7] = new ItemLanguage(7, "it");

        // The current language is the selected one, which gets no button.
        for (int i = 0; i < itemLanguageList.Length; i++)
        {
            // If no code matches, selectedIndex keeps its previous value.
            if (itemLanguageList[i].language != I2.Loc.LocalizationManager.CurrentLanguageCode) continue;
            selectedIndex = i;
            break;
        }

        InitializeButtons();
    }
    void InitializeButtons()
    {
        int languageIndex = 0;       
        for (int j = 0; j < languageButtons.Length; j++)
        {
            // Skips the selected language once; for example, selectedIndex 2 fills the buttons
            // with indices 0, 1, 3, 4, 5, 6, 7.
            if (languageIndex == selectedIndex) languageIndex++;
            languageButtons[j].SetButton(languageIndex,itemLanguageList[languageIndex].key);
			languageIndex++;
        }
    }

    public void OnClick()
    {
        if (!opened)
        {
            animator.SetBool("open", true);
            animator.SetBool("close", false);
            StartCoroutine(SetActiveArrows(false));
        }
        else
        {
            animator.SetBool("open", false);
            animator.SetBool("close", true);
            StartCoroutine(SetActiveArrows(true));
        }
        opened = !opened;
    }

    IEnumerator SetActiveArrows(bool enabled)
    {
        yield return new WaitForSeconds(0.3f);
        icon.SetActive(enabled);
    }

    public void OnSelectLanguage(int index)
    {
        if(actived)
        {
            actived = false;
            selectedIndex = index;
            I2.Loc.LocalizationManager.CurrentLanguageCode = itemLanguageList[index].language;
            // GetInt yields 0 for a missing key, so the first change stores -1.
            PlayerPrefs.SetInt("rateApp", PlayerPrefs.GetInt("rateApp") - 1);
            StartCoroutine(LoadLevelTimer());
        }
        
    }

    IEnumerator LoadLevelTimer()
    {
        yield return new WaitForSeconds(.5f);
        Application.LoadLevel(Application.loadedLevel);
    }
}
