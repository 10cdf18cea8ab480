/*
 * Shop requests, each returning an operation: buying cash, chests, draft cards, equipment and
 * consumables, confirming an in-app purchase from a raw object array, and syncing and accepting
 * offers.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public interface IShopComponent {
	IAsyncOperation<EventArgs> BuyCash(int amount);
	IAsyncOperation<EventArgs> BuyChest(ChestName chestName);
	/// <summary>
	/// Draft cards take both a PriceType and an amount, unlike the chest and consumable purchases.
	/// </summary>
	IAsyncOperation<EventArgs> BuyDraftCard(DraftCardName draftCardName, PriceType draftCardPriceType, int amount);
	ConfirmTransactionOperation ConfirmInAppPurchase(object[] data);
	IAsyncOperation<EventArgs> BuyEquipmentItem(EquipmentItemName name, Rarity rarity);
	IAsyncOperation<EventArgs> BuyAllEquipmentItem(EquipmentItemName name, Rarity rarity);
	IAsyncOperation<EventArgs> BuyConsumableItem(ConsumableItemName consumableItemName);

	IAsyncOperation<OfferProgressEventArgs> SynchronizeOfferProgress();
	IAsyncOperation<EventArgs> AcceptOffer(string offerId);
}
