/// Type: Value
/// Type used to determine the language
public enum TitleLanguage
{
    /// <summary>
    /// English is 0, so an unset language reads as English; order fixes each value.
    /// </summary>
    English,
    French,
    German,
    Spanish,
    Portuguese,
    Dutch,
    Swedish,
    Italian,
    Russian,
    Japanese,
    Korean,
    Chinese_Trad,
    Chinese_Simple,
    Turkish
}
