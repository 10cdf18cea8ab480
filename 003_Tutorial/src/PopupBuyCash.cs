/*
 * Popup offering a black-market cash product. Setup stores the product and a success callback and
 * shows the amount and price. Accept buys only if the player can cover the price, otherwise opens
 * the cannot-cover dialog, and hides the popup in both cases.
 */
using System;
using System.Globalization;
using UnityEngine;

public sealed class PopupBuyCash : Popup
{
	[SerializeField]
	private UILabel cashAmountLabel;
	[SerializeField]
	private UIEventButton acceptButton;
	[SerializeField]
	private PriceView priceView;

	private BlackMarketProduct cashAcquiring;
	private Action onCashAcquired;

	private void Start()
	{
		this.acceptButton.Click += AcceptButton_Click;
	}

	public void Setup(BlackMarketProduct cashAcquiring, int amount, Action onCashAcquired)
	{
		this.cashAcquiring = cashAcquiring;
		this.onCashAcquired = onCashAcquired;

		this.cashAmountLabel.text = NumberFormatUtils.GetFormatedLongInteger(amount).ToString(CultureInfo.InvariantCulture);
		this.priceView.ShowPrice(cashAcquiring.Price);
	}

	protected override void OnStartHide()
	{
		// Once hiding starts, the stored callback is cleared and InvokeOnCashAcquiredCallback no
		// longer calls it.
		this.onCashAcquired = null;
	}

	private void BuyCash()
	{
		ProductAcquiringBinding binging = new ProductAcquiringBinding(this.cashAcquiring, this.InvokeOnCashAcquiredCallback);
		binging.Execute();
	}

	private void InvokeOnCashAcquiredCallback()
	{
		Action handler = this.onCashAcquired;
		if (handler != null)
		{
			handler();
			// Clearing after the call means the callback runs at most once for each Setup.
			this.onCashAcquired = null;
		}
	}

	private void AcceptButton_Click()
	{
		Player player = GameContext.Game.Player;
		if (player.CanCoverPrice(this.cashAcquiring.Price))
		{
			BuyCash();
		}
		else
		{
			PopupManager.ShowCannotCoverPriceDialog(this.cashAcquiring.Price, null);
		}

		Hide();
	}
}
