/*
 * Offers to open the game's social page: confirming opens it through Application.OpenURL, either
 * button hides the popup, and the optional close callback runs after it closes.
 */
using System;
using UnityEngine;

public sealed class PopupJoinFacebook : Popup
{
	[SerializeField] private UIEventButton confirmButton;
	[SerializeField] private UIEventButton declineButton;

	protected override void Awake()
	{
		base.Awake();
		confirmButton.Click += ConfirmButton_Click;
		declineButton.Click += DeclineButton_Click;
	}

	public void Setup(Action onCloseAction = null)
	{
		SetOnAfterCloseCallback(onCloseAction);
	}

	private void DeclineButton_Click()
	{
		Hide();
	}

	private void ConfirmButton_Click()
	{
		Application.OpenURL("https://www.facebook.com/examplegamepage/");
		Hide();
	}
}
