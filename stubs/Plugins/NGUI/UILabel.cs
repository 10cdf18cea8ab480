// Stand-in for NGUI: UILabel, a text widget (text, colour, font size, effect, overflow; measures its text).
using UnityEngine;

/// <summary>
/// A text widget: keeps its text, font, font size, effect and overflow; its printed size is measured by
/// NGUIText, and a label that resizes itself takes that size.
/// </summary>
public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField]
    private string mText = string.Empty;

    [SerializeField]
    private Object mFont;

    [SerializeField]
    private int mFontSize = 16;

    [SerializeField]
    private Effect mEffectStyle = Effect.None;

    [SerializeField]
    private Color mEffectColor = Color.black;

    [SerializeField]
    private Overflow mOverflow = Overflow.ShrinkContent;

    private Vector2 mPrintedSize;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            ProcessText();
        }
    }

    /// <summary>The label's font: a dynamic Font or a bitmap UIFont.</summary>
    public Object ambigiousFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = Mathf.Clamp(value, 0, 256);
            ProcessText();
        }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            ProcessText();
        }
    }

    /// <summary>The size that the text takes when printed with the label's settings.</summary>
    public Vector2 printedSize
    {
        get
        {
            ProcessText();
            return mPrintedSize;
        }
    }

    /// <summary>Loads this label's settings into NGUIText, for NGUIText's measuring.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.rectHeight = mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight ? 1000000 : mHeight;
    }

    private void ProcessText()
    {
        UpdateNGUIText();
        mPrintedSize = NGUIText.CalculatePrintedSize(mText);
        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(Mathf.CeilToInt(mPrintedSize.x), 2);
            mHeight = Mathf.Max(Mathf.CeilToInt(mPrintedSize.y), 2);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Mathf.Max(Mathf.CeilToInt(mPrintedSize.y), 2);
        }
    }
}
