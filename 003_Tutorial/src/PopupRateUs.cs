/*
 * Asks the player to rate the app. Confirming opens the store link from the app configuration,
 * declining only hides, and a third button, hidden on the first request, opts out of later
 * requests.
 */
using System;
using Dranera.Unity.Common.Core;
using UnityEngine;

public sealed class PopupRateUs : Popup
{
	[SerializeField] private UIEventButton confirmButton;
	[SerializeField] private UIEventButton declineButton;
	[SerializeField] private UIEventButton dontAskAgainButton;

	private Action onSuccess;
	private Action onDontAskAgain;

	protected override void Awake()
	{
		base.Awake();
		confirmButton.Click += ConfirmButton_Click;
		declineButton.Click += DeclineButton_Click;
		dontAskAgainButton.Click += DontAskAgainButton_Click;
	}

	public void Setup(bool isFirstTime, Action onSuccessAction = null, Action onDontAskAgainAction = null, Action onCloseAction = null)
	{
		onSuccess = onSuccessAction;
		onDontAskAgain = onDontAskAgainAction;
		dontAskAgainButton.gameObject.SetActive(!isFirstTime);
		SetOnAfterCloseCallback(onCloseAction);
	}

	private void DontAskAgainButton_Click()
	{
		OnDontAskAgain();
		Hide();
	}

	private void DeclineButton_Click()
	{
		Hide();
	}

	private void ConfirmButton_Click()
	{
		// The success callback runs before the store link opens and the popup hides.
		OnSuccess();
		Application.OpenURL(ConfigurationManager<AppConfiguration>.Configuration.Credentials.StoreLink);
		Hide();
	}

	private void OnSuccess()
	{
		// The field is cleared before the callback is invoked, so it runs at most once per Setup
		// even if the button is pressed again.
		var action = onSuccess;

		if (action != null)
		{
			onSuccess = null;
			action();
		}
	}

	private void OnDontAskAgain()
	{
		var action = onDontAskAgain;

		if (action != null)
		{
			onDontAskAgain = null;
			action();
		}
	}
}
