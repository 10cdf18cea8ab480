/*
 * Wraps the platform touch screen keyboard. StartInput opens it with the serialized options.
 * Update then polls it every frame until it is canceled or done, raises InputCanceled or
 * InputDone, and drops the keyboard reference. While the user types, an optional validate callback
 * can rewrite each change, and its result is written back to the keyboard. Only one keyboard is
 * tracked, so calling StartInput again replaces the reference.
 */
using System;
using UnityEngine;

public sealed class TouchScreenKeyboardInput : MonoBehaviour
{
    [Tooltip("Text to be used if no other text is present.")]
    [SerializeField]
    private string textPlaceholder = string.Empty;

    [Tooltip("Value indicating whether the auto-correction applied.")]
    [SerializeField]
    private bool isAutocorrectionApplied;

    [Tooltip("Value indicating whether the text masked (for passwords, etc).")]
    [SerializeField]
    private bool isSecured;

    [Tooltip("Value indicating whether the keyboard opened in alert mode.")]
    [SerializeField]
    private bool isAlert;

    [Tooltip("Value indicating whether more than one line of text can be entered.")]
    [SerializeField]
    private bool isMultiline;

    [Tooltip("Value indicating whether the native input field (attached to the screen keyboard) is visible.")]
    [SerializeField]
    private bool isInputVisible = true;

    /// <summary>
    /// The last text accepted. It is used to detect edits and is passed to validate as
    /// previousInput.
    /// </summary>
    private string currentString = string.Empty;
    private TouchScreenKeyboard currentKeyboard;
    private ValidateInput validate;

    public event Action InputCanceled;

    public event Action<string> InputDone;

    /// <summary>
    /// Receives the previous and the new text and returns the text to keep. For example, returning
    /// previousInput when currentInput holds a non-digit rejects that keystroke.
    /// </summary>
    public delegate string ValidateInput(string previousInput, string currentInput);

    public bool IsSupported
    {
        get { return TouchScreenKeyboard.isSupported; }
    }

    private bool IsInputModified
    {
        get { return this.currentKeyboard != null && this.currentKeyboard.text != this.currentString; }
    }

    private bool IsInputCanceled
    {
        get
        {
            bool isCanceled = this.currentKeyboard.wasCanceled;
            bool isDone = this.currentKeyboard.done;
            bool isNotActiveAnyMore = this.currentKeyboard != null && !this.currentKeyboard.active;

            // Input also counts as canceled when the keyboard is no longer active without having
            // reported done.
            return isCanceled || (!isDone && isNotActiveAnyMore);
        }
    }

    private void Update()
    {
        if (this.currentKeyboard != null)
        {
            // Cancel is checked before done, so a keyboard that reports both counts as canceled.
            if (this.IsInputCanceled)
            {
                this.CancelInput();
            }
            else if (this.currentKeyboard.done)
            {
                this.ConfirmInput();
            }
            else if (this.IsInputModified)
            {
                this.OnInputModified();
            }
        }
    }

    public void StartInput(string initialText, TouchScreenKeyboardType inputType = default(TouchScreenKeyboardType), ValidateInput validate = null)
    {
        this.currentString = initialText;
        this.validate = validate;

        // hideInput is static, so it applies to every keyboard opened after this.
        TouchScreenKeyboard.hideInput = !this.isInputVisible;
        this.currentKeyboard = TouchScreenKeyboard.Open(
            initialText,
            inputType,
            this.isAutocorrectionApplied,
            this.isMultiline,
            this.isSecured,
            this.isAlert,
            this.textPlaceholder);
    }

    private void CleanUp()
    {
        this.currentKeyboard = null;
        this.currentString = string.Empty;
    }

    private void CancelInput()
    {
        this.OnInputCanceled();
        CleanUp();
    }

    private void ConfirmInput()
    {
        // The handler receives the keyboard's text at the moment it reported done, and the state
        // is cleared only after the handlers return.
        this.OnInputDone(this.currentKeyboard.text);
        CleanUp();
    }

    private void OnInputModified()
    {
        // Without a validate callback, edits are left as they are and currentString keeps the
        // initial text.
        if (this.validate != null)
        {
            string validatedInput = this.validate(this.currentString, this.currentKeyboard.text);
            // Writing the result back keeps the keyboard text and currentString equal, so
            // IsInputModified stays false until the next edit.
            this.currentKeyboard.text = validatedInput;
            this.currentString = validatedInput;
        }
    }

    private void OnInputCanceled()
    {
        Action handler = this.InputCanceled;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnInputDone(string input)
    {
        Action<string> handler = this.InputDone;
        if (handler != null)
        {
            handler(input);
        }
    }
}
