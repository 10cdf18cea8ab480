/*
 * Buys equipment from the shop. The request sent depends on whether one item or all of it is
 * bought. Afterward the price is paid, the item is added to the inventory in the given count, the
 * cash spent is logged and success is raised.
 */
using System;

public sealed class EquipmentAcquiringFlow : ShopProductAcquiringFlow {
	/// <summary>
	/// Selects which buy request StartAcquiring sends; any value other than these two sends no
	/// request.
	/// </summary>
	public enum EquipmentAcquiringType {
		One = 0,
		All = 1
	}

	private readonly IShopComponent shopComponent;
	private readonly IPriceCollector priceCollector;
	private readonly IInventoryAccess<EquipmentItem> equipmentInventory;
	private readonly EquipmentProductAcquiringData productAcquiringData;

	public EquipmentAcquiringFlow(IShopComponent shopComponent, IPriceCollector priceCollector, 
	                              IInventoryAccess<EquipmentItem> equipmentInventory, 
	                              EquipmentProductAcquiringData productAcquiringData) {
		this.shopComponent = shopComponent;
		this.priceCollector = priceCollector;
		this.equipmentInventory = equipmentInventory;
		this.productAcquiringData = productAcquiringData;
	}

	public override void StartAcquiring() {
		if (productAcquiringData.AcquiringType == EquipmentAcquiringType.One) {
			var operation = shopComponent.BuyEquipmentItem(productAcquiringData.EquipmentItem.Name, productAcquiringData.EquipmentItem.Rarity);
			operation.Send();
		} else if (productAcquiringData.AcquiringType == EquipmentAcquiringType.All) {
			var operation = shopComponent.BuyAllEquipmentItem(productAcquiringData.EquipmentItem.Name, productAcquiringData.EquipmentItem.Rarity);
			operation.Send();
		}
		// Reached after either branch and also when neither matches; the local payment and
		// inventory update take price and count from the acquiring data, not from the acquiring
		// type.
		ProcessAcquireSucceeded();
	}

	private void ProcessAcquireSucceeded() {
		priceCollector.PayPrice(productAcquiringData.Price);
		equipmentInventory.PutItems(productAcquiringData.EquipmentItem, productAcquiringData.Count);
		AnalyticLogger.LogCashSpent(AnalyticLogger.CashSpentReason.EquipPurchase, (int)productAcquiringData.Price.Amount);
		OnAcquireSucceeded();
	}
}
