using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// The translations of the screens' texts: a term is looked up as "&lt;category&gt;/&lt;key&gt;" in
/// the localisation terms that ship with the client. A missing term reads as its key, logged once.
/// Loc is another name of this class.
/// </summary>
public class LocalizationData
{
    private static readonly HashSet<string> missingTerms = new HashSet<string>();

    protected LocalizationData()
    {
    }

    public static string GetTranslation(string category, string key)
    {
        string term = string.Format("{0}/{1}", category, key);
        string translation = LocalizationManager.GetTermTranslation(term);
        if (!string.IsNullOrEmpty(translation))
        {
            return translation;
        }

        if (missingTerms.Add(term))
        {
            Logger.LogWarning(string.Format("The localisation term '{0}' is missing.", term), "LOCALIZATION");
        }

        return key;
    }

    /// <summary>
    /// The translation with the arguments put into its format items.
    /// </summary>
    public static string GetFormatedTranslation(string category, string key, params object[] args)
    {
        string translation = GetTranslation(category, key);
        return args == null || args.Length == 0 ? translation : string.Format(translation, args);
    }
}
