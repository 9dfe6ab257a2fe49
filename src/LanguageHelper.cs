using UnityEngine;

public static class LanguageHelper
{
    /// <summary>
    /// The device language as the two-letter code the Localization sheets use; English otherwise.
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French: return "FR";
            case SystemLanguage.German: return "DE";
            case SystemLanguage.Italian: return "IT";
            case SystemLanguage.Portuguese: return "PT";
            case SystemLanguage.Russian: return "RU";
            case SystemLanguage.Spanish: return "ES";
            default: return "EN";
        }
    }
}
