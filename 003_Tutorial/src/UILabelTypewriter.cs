/*
 * Reveals a string on the label a few characters at a time. StartTyping stores the text and clears
 * the label, then Update calls Type each frame while IsTyping is true. FinishTyping shows the full
 * text and raises FinishedTyping. A null or empty text finishes at once and still raises the
 * event.
 */
using System;
using UnityEngine;

/// <summary>
/// Utility that adds typewriter effect to the UILabel text.
/// </summary>
[RequireComponent(typeof(UILabel))]
public sealed class UILabelTypewriter : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private int charsPerSecond = 40;

    private float mNextChar = 0f;
    private int offset = 0;
    private string text;

    public event Action FinishedTyping;

    public int CharsPerSeconds
    {
        get
        {
            return charsPerSecond;
        }

        set
        {
            charsPerSecond = value;
        }
    }

    public bool IsTyping
    {
        get;
        private set;
    }

    /// <summary>
    /// Runs typewriter effect on specified text. Finishes immediately if null or empty is passed.
    /// </summary>
    /// <param name="text">Text to be typed out.</param>
    public void StartTyping(string text)
    {
        this.text = text;
        ResetTypingParameters();
        IsTyping = !string.IsNullOrEmpty(text);
        if(!IsTyping)
        {
            FinishTyping();
        }
    }

    /// <summary>
    /// Completes typewriter effect.
    /// </summary>
    public void FinishTyping()
    {
        label.text = text;
        IsTyping = false;
       
        OnFinishedTyping();
    }

    public void ResetTypingParameters()
    {
        label.text = string.Empty;
        mNextChar = RealTime.time;
        offset = 0;
        IsTyping = false;
    }

    private void Update()
    {
        if(IsTyping)
        {
            Type();
        }
    }

    private void Type()
    {
        if(offset < text.Length)
        {
            // Characters are added by elapsed real time, not per frame. Example: at 40 characters
            // per second the interval is 0.025 s; after 0.06 s, (0.06 / 0.025) + 0.5 = 2.9
            // truncates to 2 characters, and the reference time moves one interval ahead.
            var charInterval = 1f / charsPerSecond;
            var passedTime = RealTime.time - mNextChar;
            if(passedTime > charInterval)
            {
                var charsCount = (int)((passedTime / charInterval) + 0.5f);
                mNextChar = RealTime.time + charInterval;
                offset += charsCount;
                // Clamping keeps Substring inside the text when rounding adds more characters than
                // remain.
                offset = Mathf.Clamp(offset, 0, text.Length);
                label.text = text.Substring(0, offset);
            }
        }
        else
        {
            FinishTyping();
        }
    }

    private void OnFinishedTyping()
    {
        if (FinishedTyping != null)
        {
            FinishedTyping();
        }
    }
}
