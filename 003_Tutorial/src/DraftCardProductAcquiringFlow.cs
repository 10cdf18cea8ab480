/*
 * Buys a number of draft cards from a sale slot. If the slot can be consumed, it sends the buy
 * request, consumes the amount from the slot, logs analytics and reports success; otherwise it
 * reports failure without sending anything.
 */
using System;
using Dranera.Troopers.Common;

public sealed class DraftCardProductAcquiringFlow : ShopProductAcquiringFlow {
	private readonly IShopComponent shopComponent;
	private readonly DraftCardSaleSlot draftCardSaleSlot;
	private readonly int draftCardsAmount;

	public DraftCardProductAcquiringFlow(IShopComponent shopComponent, DraftCardSaleSlot draftCardSaleSlot, int draftCardsAmount) {
		this.shopComponent = shopComponent;
		this.draftCardSaleSlot = draftCardSaleSlot;
		this.draftCardsAmount = draftCardsAmount;
	}

	public override void StartAcquiring() {
		if (draftCardSaleSlot.CanConsume()) {
			var operation = shopComponent.BuyDraftCard(draftCardSaleSlot.CardName, draftCardSaleSlot.CardPrice.Type, draftCardsAmount);
			operation.Send();
			ProcessAcquireSucceeded();
		} else {
			OnAcquireFailed();
		}
	}

	private void ProcessAcquireSucceeded() {
		draftCardSaleSlot.Consume(draftCardsAmount);
		LogAnalyticEvents();
		OnAcquireSucceeded();
	}

	private void LogAnalyticEvents() {
		LogDraftCardPurchase();
		LogCoinsSpent(draftCardSaleSlot.CardPrice);
	}

	private void LogDraftCardPurchase() {
		// The unit amount is multiplied by the card count and truncated: a unit price of 2.5 for 3
		// cards gives 7.5, logged as 7. The currency text is the part name only for prices in
		// draft card parts and is empty otherwise.
		var totalPriceAmount = (int)(draftCardSaleSlot.CardPrice.Amount * draftCardsAmount);
		var draftCardPrice = draftCardSaleSlot.CardPrice as PriceInDraftCardParts;
		string draftCardPriceCurrency = draftCardPrice != null ? draftCardPrice.PartName.ToString() : string.Empty;
		AnalyticLogger.LogDraftCardPurchase(draftCardSaleSlot.CardName, draftCardSaleSlot.CardPrice.Type, totalPriceAmount, draftCardPriceCurrency);
	}

	private void LogCoinsSpent(Price price) {
        // Coins are logged only for a positive gold price, with the same count multiplication and
        // truncation.
        if (price.Amount > 0 && draftCardSaleSlot.CardPrice.Type == PriceType.Gold) {
            AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.DraftCard, "Premium_Draftcard", (int)(price.Amount * draftCardsAmount));
        }
	}
}
