/*
 * Registration form view. It takes the nickname typed into the input, trims it and raises
 * RegistrationButtonTap when the register button is clicked or the input is submitted. It also
 * shows warnings when asked. A warning can shake the animated elements through iTween, and while
 * the shake runs the input and the button are turned off. iTween then calls
 * OnWarningAnimationFinished by name on this game object, which turns them back on. The button
 * handler is attached in OnEnable and removed in OnDisable, while the submit handler is added once
 * in Start.
 */
using System;
using UnityEngine;


public sealed class AuthorizationView : MonoBehaviour
{
    [SerializeField]
    private UILabel lblWarning;

    [SerializeField]
    private UIInput nicknameInput;

    [SerializeField]
    private UIEventButton registerButton;

    [SerializeField]
    private GameObject animatedElementsParent;

    [SerializeField]
    private float shakeAmplitude = 10f;

    [SerializeField]
    private float shakeDuration = 1f;


    public event Action<string> RegistrationButtonTap;


    private void Start()
    {
        EventDelegate.Add(nicknameInput.onSubmit, RegisterButton_Click);
        // Every edit of the input passes through UIInputValidation.Validate.
        nicknameInput.onValidate = UIInputValidation.Validate;
        nicknameInput.defaultText = string.Empty;
        nicknameInput.value = string.Empty;
        nicknameInput.selectionStart = 0;
        nicknameInput.selectionEnd = 0;
    }

    private void OnEnable()
    {
        registerButton.Click += RegisterButton_Click;
    }

    private void OnDisable()
    {
        registerButton.Click -= RegisterButton_Click;
    }


    public void ShowWarning(string warning, bool shake = true)
    {
        lblWarning.enabled = true;
        lblWarning.text = warning;

        if (shake)
        {
            AnimateWarning();
        }
    }

    public void SetEnabledRegistrationButton(bool isEnabled)
    {
        registerButton.SetState(isEnabled);
    }

    private void BlockNameInput(bool toBlock)
    {
        nicknameInput.enabled = !toBlock;
    }

    /// <summary>
    /// The "onComplete" value is a method name looked up by string, so renaming
    /// OnWarningAnimationFinished would leave the input and button disabled after a shake.
    /// </summary>
    private void AnimateWarning()
    {
        BlockNameInput(true);
        registerButton.enabled = false;

        var options = iTween.Hash(
            "x", shakeAmplitude,
            "time", shakeDuration,
            "onComplete", "OnWarningAnimationFinished",
            "onCompleteTarget", gameObject);

        iTween.ShakePosition(animatedElementsParent, options);
    }

    private void OnWarningAnimationFinished()
    {
        BlockNameInput(false);
        registerButton.enabled = true;
    }

    private void RegisterButton_Click()
    {
        // Trimming turns a name made only of spaces into an empty string before it reaches
        // subscribers.
        var nickname = nicknameInput.value.Trim();
        OnRegistrationButtonTap(nickname);
    }

    private void OnRegistrationButtonTap(string nickname)
    {
        // The handler is copied to a local first, so an unsubscribe between the null check and the
        // call cannot cause a null invocation.
        var handler = RegistrationButtonTap;
        if (handler != null)
        {
            handler(nickname);
        }
    }
}
