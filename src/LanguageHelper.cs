/*
 * Holds one TitleLanguage value on a GameObject, set in the Inspector.
 */
using UnityEngine;

public class LanguageHelper : MonoBehaviour {

	public TitleLanguage language;
}
