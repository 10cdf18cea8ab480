// Stand-in for NGUI: UIInput, a text field (value, validation, selection, onSubmit, typing).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field: keeps its value and shows it on its label (the default text when empty). A click on it
/// selects it (through UICamera) with all its text, as NGUI's selectAllTextOnFocus does; text typed into it
/// (Insert) goes in at the caret, over the selected text: onValidate may change
/// or refuse (returning '\0') each character, a backspace removes one, and Enter runs onSubmit.
/// </summary>
public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>The field that typing goes to.</summary>
    public static UIInput selection;

    public UILabel label;

    public OnValidate onValidate;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    /// <summary>Whether a phone keyboard would hide its own text box (kept only).</summary>
    public bool hideInput;

    [SerializeField]
    protected string mValue = string.Empty;

    [SerializeField]
    protected string mDefaultText = string.Empty;

    private int mSelectionStart;
    private int mSelectionEnd;

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? string.Empty;
            mSelectionStart = mSelectionEnd = text.Length;
            mValue = text;
            UpdateLabel();
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? string.Empty;
            UpdateLabel();
        }
    }

    private bool isSelected
    {
        get { return selection == this; }
    }

    public int selectionStart
    {
        get { return mSelectionStart; }
        set { mSelectionStart = Mathf.Clamp(value, 0, mValue.Length); }
    }

    public int selectionEnd
    {
        get { return mSelectionEnd; }
        set { mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); }
    }

    /// <summary>
    /// Types the text at the caret (over the selected part): each character through onValidate, '\b'
    /// removes one before the caret, '\n' or '\r' submits.
    /// </summary>
    public virtual void Insert(string text)
    {
        if (!enabled || string.IsNullOrEmpty(text))
        {
            return;
        }
        foreach (char typed in text)
        {
            if (typed == '\n' || typed == '\r')
            {
                Submit();
                continue;
            }
            int start = Mathf.Min(mSelectionStart, mSelectionEnd);
            int end = Mathf.Max(mSelectionStart, mSelectionEnd);
            if (typed == '\b')
            {
                if (end > start)
                {
                    RemoveRange(start, end);
                }
                else if (start > 0)
                {
                    RemoveRange(start - 1, start);
                }
                continue;
            }
            string kept = mValue.Remove(start, end - start);
            char c = onValidate != null ? onValidate(kept, start, typed) : typed;
            if (c == '\0')
            {
                continue;
            }
            mValue = kept.Insert(start, c.ToString());
            mSelectionStart = mSelectionEnd = start + 1;
        }
        UpdateLabel();
    }

    private void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    protected virtual void Start()
    {
        UpdateLabel();
    }

    /// <summary>Becomes (or stops being) the field that typing goes to; UICamera calls it when the selection moves.</summary>
    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected && enabled)
        {
            selection = this;
            mSelectionStart = 0;
            mSelectionEnd = mValue.Length;
        }
        else if (!isSelected && selection == this)
        {
            selection = null;
        }
        UpdateLabel();
    }

    protected virtual void OnDisable()
    {
        if (selection == this)
        {
            selection = null;
        }
    }

    private void RemoveRange(int start, int end)
    {
        mValue = mValue.Remove(start, end - start);
        mSelectionStart = mSelectionEnd = start;
    }

    private void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(mValue) && !isSelected)
        {
            label.text = mDefaultText;
        }
        else
        {
            label.text = mValue;
        }
    }
}
