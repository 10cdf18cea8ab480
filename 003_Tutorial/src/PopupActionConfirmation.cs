/*
 * Shows a one-button confirmation popup with a caption, message and button label; pressing the
 * button hides it, and the onClose callback from Setup runs before it closes.
 */
using System;
using UnityEngine;

public sealed class PopupActionConfirmation : Popup
{
	[SerializeField] private UILabel yesButtonLabel;
	[SerializeField] private UILabel textLabel;
	[SerializeField] private UIEventButton yesButton;

	private void Start()
	{
		yesButton.Click += YesButton_Click;
	}

	public void Setup(string title, string text, string buttonText, Action onClose)
	{
		textLabel.text = text;
		yesButtonLabel.text = buttonText;

		SetCaption(title);
		SetOnBeforeCloseCallback(onClose);
	}

	private void YesButton_Click()
	{
		Hide();
	}
}
