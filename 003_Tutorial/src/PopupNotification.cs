/*
 * Shows a titled message with one button. Show fills in the texts, stores the close behaviour and
 * then opens the popup through the base Show.
 */
using System;
using UnityEngine;

public sealed class PopupNotification : Popup
{
	[Tooltip("Button, which approves the network connection attempt.")]
	[SerializeField] private UIEventButton acceptButton;

	[Tooltip("Label, which displays the button text.")]
	[SerializeField] private UILabel buttonLabel;

	[Tooltip("Label, which displays the message, describing the reason of the connection lost.")]
	[SerializeField] private UILabel messageLabel;

	private bool closeAfterProcessing;

	protected override void Awake()
	{
		base.Awake();
		acceptButton.Click += AcceptButton_Click;
	}

	public void Show(string title, string message, string buttonText, Action onClose = null, bool closeAfterProcessing = true)
	{
		SetCaption(title);
		messageLabel.text = message;
		buttonLabel.text = buttonText;
		// With closeAfterProcessing set to false, the button does nothing and the popup stays open
		// until it is hidden from elsewhere.
		this.closeAfterProcessing = closeAfterProcessing;

		SetOnAfterCloseCallback(onClose);
		Show();
	}

	private void AcceptButton_Click()
	{
		if (closeAfterProcessing)
		{
			Hide();
		}
	}
}
