// Stand-in for I2 Localization: the language in use and the translations of the terms that ship with
// the client (Resources "Localization/Terms", see LanguageSource).
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Looks terms up in the shipped terms file, in the current language. The language chosen is kept in
/// PlayerPrefs under "I2 Language"; with none kept, the file's first language is used. A term is looked up
/// by its full name ("Category/Key", matched exactly); a missing term gives null.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    private const string TermsResourcePath = "Localization/Terms";
    private const string LanguagePrefsKey = "I2 Language";

    private static List<LanguageSource> sources;
    private static string currentLanguage;

    /// <summary>
    /// One source: the shipped terms file, read on first use.
    /// </summary>
    public static List<LanguageSource> Sources
    {
        get { return sources ?? (sources = new List<LanguageSource> { LoadSource() }); }
    }

    /// <summary>
    /// The language in use; setting one that the terms file lacks is ignored, with a warning.
    /// </summary>
    public static string CurrentLanguage
    {
        get
        {
            if (currentLanguage == null)
            {
                LanguageSource source = Sources[0];
                currentLanguage = source.FindLanguage(PlayerPrefs.GetString(LanguagePrefsKey, string.Empty))
                    ?? source.FirstLanguage()
                    ?? string.Empty;
            }

            return currentLanguage;
        }

        set
        {
            string language = Sources[0].FindLanguage(value);
            if (language == null)
            {
                Debug.LogWarning("Localization: the terms have no language " + value + ".");
                return;
            }

            currentLanguage = language;
            PlayerPrefs.SetString(LanguagePrefsKey, language);
        }
    }

    /// <summary>
    /// The term's translation into the current language, or null when the terms lack it.
    /// </summary>
    public static string GetTermTranslation(string term)
    {
        return Sources[0].GetTranslation(term, CurrentLanguage);
    }

    /// <summary>
    /// The asset that a translation names, from the client's resources, or null.
    /// </summary>
    public static Object FindAsset(string value)
    {
        return string.IsNullOrEmpty(value) ? null : Resources.Load(value);
    }

    public void SetLanguage(SystemLanguage language)
    {
        CurrentLanguage = language.ToString();
    }

    private static LanguageSource LoadSource()
    {
        var terms = Resources.Load<TextAsset>(TermsResourcePath);
        if (terms == null)
        {
            Debug.LogError("Localization: no terms file at Resources/" + TermsResourcePath + ".");
            return LanguageSource.Empty();
        }

        return LanguageSource.Parse(terms.text);
    }
}
