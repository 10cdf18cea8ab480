/*
 * Asks the player to retype a given captcha before confirming, and reports Yes or No to the
 * caller's callback when the popup closes.
 */
using System;
using Dranera.Unity;
using UnityEngine;

public sealed class PopupConfirmWithCaptcha : Popup
{
	[SerializeField] private UILabel yesButtonLabel;
	[SerializeField] private UILabel textLabel;
	[SerializeField] private UIEventButton yesButton;

	[Tooltip("Input field where player must type in the captcha. ")]
	[SerializeField] private UIInput captchaInput;

	private string captcha;
	private DialogResult dialogResult;

	private void Start()
	{
		yesButton.Click += YesButton_Click;
	}

	public void Setup(string title, string text, string buttonText, string captcha, Action<DialogResult> onClose)
	{
		textLabel.text = text;
		yesButtonLabel.text = buttonText;

		SetCaption(title);
		// Each Setup resets the result to No, so closing by any route other than a matching entry
		// reports No.
		SetDialogResult(DialogResult.No);
		SetOnBeforeCloseCallback(() => onClose(dialogResult));
		SetupCaptchaInput(captcha);
	}

	private void SetDialogResult(DialogResult result)
	{
		dialogResult = result;
	}

	private void SetupCaptchaInput(string captcha)
	{
		captchaInput.value = string.Empty;
		captchaInput.hideInput = false;
		// This static flag affects the touch keyboard globally and keeps the typed text visible
		// while the player types.
		TouchScreenKeyboard.hideInput = false;
		this.captcha = captcha;
	}

	private static void ShowWrongCaptchaHint()
	{
		var message = Loc.GetTranslation("PopupMisc", "WrongPasswordSpecified");
		Singleton<UIHintController>.Instance.ShowHint(message, Constants.Colors.WHITE);
	}

	private bool IsCaptchaValid()
	{
		// The comparison is exact and case-sensitive, and the captcha passed to Setup must not be
		// null.
		return captcha.Equals(captchaInput.value);
	}

	private void YesButton_Click()
	{
		if (IsCaptchaValid())
		{
			SetDialogResult(DialogResult.Yes);
			Hide();
		}
		else
		{
			ShowWrongCaptchaHint();
		}
	}
}
