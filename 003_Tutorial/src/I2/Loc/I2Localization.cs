/*
 * Declares localization enums: the kinds of asset a term can hold, how spreadsheet updates are
 * applied, and byte-sized auto-translation flags.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
    public enum eTermType
        {
            Text = 0,
            Font,
            Texture,
            AudioClip,
            GameObject,
            Sprite,
            Material,
            UIAtlas,
            UIFont,
            TextMeshPFont,
            Object
        }
    public enum eSpreadsheetUpdateMode { None=0, Replace=1, Merge=2, AddNewTerms=3 };
    /// <summary>
    /// AutoTranslated_All is 0xff, with every bit set, so it contains both the Normal bit (1) and
    /// the Touch bit (2).
    /// </summary>
    public enum TranslationFlag : byte { AutoTranslated_Normal = 1, AutoTranslated_Touch = 2, AutoTranslated_All = 0xff };
}
