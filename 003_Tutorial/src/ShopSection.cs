/// <summary>
/// Four shop sections, with Resources first at value 0.
/// </summary>
public enum ShopSection {
	Resources,
	Supplies,
	DraftCards,
	Offers
}
