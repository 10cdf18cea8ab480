/*
 * Asks the player to confirm a displayed price, running onConfirmed when they accept and
 * onDiscarded when the popup closes any other way.
 */
using System;
using UnityEngine;

public sealed class PopupPriceConfirmation : Popup
{
	[SerializeField] private UILabel textLabel;
	[SerializeField] private PriceView priceView;

	[SerializeField] private UIEventButton yesButton;

	private Dranera.Troopers.Common.Price price;
	private Action onPriceConfirmed;

	private void Start()
	{
		yesButton.Click += YesButton_Click;
	}

	public void Setup(string title, string text, Dranera.Troopers.Common.Price price, Action onConfirmed, Action onDiscarded = null)
	{
		textLabel.text = text;
		onPriceConfirmed = onConfirmed;

		SetOnBeforeCloseCallback(onDiscarded);
		SetCaption(title);
		SetPrice(price);
	}

	private bool IsEnoughMoney()
	{
		return true;
	}

	private void SetPrice(Dranera.Troopers.Common.Price price)
	{
		this.price = price;
		priceView.ShowPrice(price);
	}

	private void Confirm()
	{
		// The before-close callback is swapped just before hiding, so an accepted close runs
		// onConfirmed instead of onDiscarded, and each close runs only one of the two.
		SetOnBeforeCloseCallback(onPriceConfirmed);
		Hide();
	}

	private void YesButton_Click()
	{
		if (IsEnoughMoney())
		{
			Confirm();
		}
		else
		{
			Hide();
			PopupManager.ShowCannotCoverPriceDialog(price);
		}
	}
}
