/*
 * Swaps a UILabel's ambigiousFont to a font named by the translation of a serialized secondary
 * term in the current I2 Localization language. OnLocalize runs on enable and is public so it can
 * be run again. It resolves the translation as a Font first and, failing that, as a UIFont. The
 * lookup helper retries with only the text after the last slash. Asset lookups accept the found
 * asset itself, or a matching component on a found component or GameObject.
 */
using I2.Loc;
using System;
using UnityEngine;

public sealed class LocalizeFont : MonoBehaviour
{
    private UILabel label;

    [SerializeField]
    private string secondaryTerm = string.Empty;

    #region Unity Methods

    private void OnEnable()
    {
        OnLocalize();
    }

    #endregion

    #region public methods

    public void OnLocalize()
    {
        // Does nothing while the component or its object is inactive; OnEnable runs this again
        // once it becomes active.
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        // With no language set yet there is nothing to translate against.
        if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage))
        {
            return;
        }

        label = GetComponent<UILabel>();

        string secondaryTranslation = LocalizationManager.GetTermTranslation(secondaryTerm);

        // An empty or missing translation leaves the label's current font untouched.
        if (string.IsNullOrEmpty(secondaryTranslation))
        {
            return;
        }

        // A dynamic Font is tried first; the bitmap UIFont path below runs only when no Font
        // matches.
        Font ambigiousFont = GetSecondaryTranslatedObj<Font>(ref secondaryTranslation);
        if (ambigiousFont != null)
        {
            label.ambigiousFont = ambigiousFont;
        }
        else
        {
            UIFont bitmapFont = GetSecondaryTranslatedObj<UIFont>(ref secondaryTranslation);

            if (bitmapFont != null)
            {
                label.ambigiousFont = bitmapFont;
            }
        }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Resolves a translation to an asset of type T. If the full string finds nothing, it retries
    /// with only the text after the last '/' or '\', so "Fonts/Main" falls back to "Main".
    /// </summary>
    private T GetSecondaryTranslatedObj<T>(ref string secondaryTranslation) where T : UnityEngine.Object
    {
        string Translation = secondaryTranslation;

        if (string.IsNullOrEmpty(Translation))
        {
            return null;
        }

        // Check if this object is in an LocalizedObject Asset
        T obj = GetTranslatedObject<T>(Translation);
        if (obj == null)
        {
            int Index = Translation.LastIndexOfAny("/\\".ToCharArray());
            if (Index >= 0)
            {
                Translation = Translation.Substring(Index + 1);
                obj = GetTranslatedObject<T>(Translation);
            }
        }

        return obj;
    }

    /// <summary>
    /// Returns the asset when it already is a T. For a Component or GameObject it returns a T
    /// component on the same object, otherwise null.
    /// </summary>
    private T GetTranslatedObject<T>(string translation) where T : UnityEngine.Object
    {
        UnityEngine.Object obj = LocalizationManager.FindAsset(translation);
        if (obj == null)
        {
            return null;
        }

        if (obj is T)
        {
            return obj as T;
        }

        if (obj is Component)
        {
            return (obj as Component).GetComponent(typeof(T)) as T;
        }

        if (obj is GameObject)
        {
            return (obj as GameObject).GetComponent(typeof(T)) as T;
        }

        return null;
    }
    #endregion
}
