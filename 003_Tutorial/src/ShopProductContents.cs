/// <summary>
/// What a shop product contains: gold, cash, equipment, a chest, a draft card or an offer.
/// </summary>
public enum ShopProductContents {
	Gold,
	Cash,
	SoldierEquipment,
	Chest,
	DraftCard,
	Offer
}
