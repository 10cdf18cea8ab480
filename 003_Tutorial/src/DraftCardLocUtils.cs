/*
 * Gives draft cards and their parts localised names from one category, keying each by its enum
 * member's name behind a prefix.
 */
using Dranera.Troopers.Common;

/// <summary>
/// Names of the draft cards and their parts.
/// </summary>
public static class DraftCardLocUtils
{
    private const string Category = "DraftCards";

    public static string GetLocalizedName(this DraftCardName draftCard)
    {
        return Loc.GetTranslation(Category, string.Format("DraftCard{0}", draftCard));
    }

    public static string GetLocalizedName(this DraftCardPartName draftCardPart)
    {
        // The separate prefix keeps part keys apart from card keys.
        return Loc.GetTranslation(Category, string.Format("DraftCardPart{0}", draftCardPart));
    }
}
