/*
 * Static helpers for shop products: sprite names for price and resource types, mapping product
 * contents to shop sections, building picture material paths, and the comparison used to order
 * products. CompareProducts orders by the contents enum first. Within the same contents it applies
 * a rule per contents type, with price comparison as the usual tie-breaker: price type rank first,
 * then amount. Material paths place a folder pattern for each contents type inside the common UI
 * path pattern. Most unknown enum values are logged as errors and replaced by a fallback value.
 */
using System;
using System.Collections.Generic;
using ArabicSupport;
using Dranera.Troopers.Common;

public static class ShopUtils
{
	/// <summary>
	/// Outer pattern that wraps the folder-qualified material name. For example, a cash product
	/// with id X yields UI/ShopIcons/CashIcons/X_mt.
	/// </summary>
	private const string SHOP_PRODUCT_PICTURE_MATERIAL_NAME_PATTERN = "UI/ShopIcons/{0}_mt";
	private const string CHEST_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX = "ChestIcons/{0}";
	private const string AD_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX = "AdvertisementIcons/{0}";
	private const string CASH_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX = "CashIcons/{0}";
	private const string GOLD_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX = "GoldIcons/{0}";
	private const string OFFER_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX = "OfferIcons/{0}";
	/// <summary>
	/// Fallback returned as a bare name, without a folder prefix, when no picture rule applies.
	/// </summary>
	private const string SHOP_PRODUCT_DEFAULT_PICTURE_NAME = "Gold";
	private const string CHEST_PICTURE_NAME_PATTERN = "Chest{0}";

	/// <summary>
	/// Read from the global game context on each access, so comparisons use the shop state current
	/// at that moment.
	/// </summary>
	private static Shop Shop
	{
		get { return GameContext.Game.Shop; }
	}

	/// <summary>
	/// Sort rank of each price type; lower ranks come first, so Gold sorts before GloryPoints,
	/// Soft, Cash, Free, draft card parts and real money. A price type missing here makes
	/// ComparePrice throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<PriceType, int> priceTypeSortOrder = new Dictionary<PriceType, int>
	{
		{ PriceType.Gold, 0 },
		{ PriceType.GloryPoints, 1 },
		{ PriceType.Soft, 2 },
		{ PriceType.Cash, 3 },
		{ PriceType.Free, 4 },
		{ PriceType.DraftCardPart, 5 },
		{ PriceType.RealCurrency, 6 }
	};

	/// <summary>
	/// Orders by price type rank, then by amount within the same type. For example, 100 Gold sorts
	/// before 10 Cash because Gold has rank 0 and Cash has rank 3.
	/// </summary>
	private static int ComparePrice(Price price1, Price price2)
	{
		int priceTypeCompareResult = priceTypeSortOrder[price1.Type].CompareTo(priceTypeSortOrder[price2.Type]);
		return priceTypeCompareResult == 0 ? price1.Amount.CompareTo(price2.Amount) : priceTypeCompareResult;
	}

	/// <summary>
	/// Only Cash, Gold and GloryPoints have sprites; any other price type logs an error and gets an
	/// empty name.
	/// </summary>
	public static string GetSpriteName(this PriceType priceType)
	{
		switch (priceType)
		{
			case PriceType.Cash:
				return "IconCash";
			case PriceType.Gold:
				return "IconCoin";
			case PriceType.GloryPoints:
				return "IconBattlepoints";
			default:
				Logger.LogError(string.Format("There is no sprite for the price type {0}.", priceType));
				return string.Empty;
		}
	}

	/// <summary>
	/// Covers the four top panel resources; any other value logs an error and returns an empty
	/// name.
	/// </summary>
	public static string GetSpriteName(this TopPanelResource resourceType)
	{
		switch (resourceType)
		{
			case TopPanelResource.Cash:
				return "IconCash";
			case TopPanelResource.Gold:
				return "IconCoin";
			case TopPanelResource.PlayerEnergy:
				return "IconEnergy";
			case TopPanelResource.GloryPoints:
				return "IconBattlepoints";
			default:
				Logger.LogError(string.Format("There is no top panel resource of type {0}.", resourceType));
				return string.Empty;
		}
	}

	/// <summary>
	/// Only gold, cash and glory points map to a resource; anything else logs an error and returns
	/// the enum's default value.
	/// </summary>
	public static TopPanelResource ToTopPanelResourceType(this VisualizableRewardComponent rewardComponent)
	{
		switch (rewardComponent)
		{
			case VisualizableRewardComponent.Gold:
				return TopPanelResource.Gold;
			case VisualizableRewardComponent.Cash:
				return TopPanelResource.Cash;
			case VisualizableRewardComponent.GloryPoints:
				return TopPanelResource.GloryPoints;
		}
		Logger.LogError(string.Format("Cannot convert reward component {0} to any resource type.", rewardComponent));
		return default(TopPanelResource);
	}

	/// <summary>
	/// Gold and cash map to Resources, equipment and chests to Supplies; unknown contents log an
	/// error and also fall back to Resources.
	/// </summary>
	public static ShopSection GetSection(this ShopProductContents contents)
	{
		switch (contents)
		{
			case ShopProductContents.Gold:
			case ShopProductContents.Cash:
				return ShopSection.Resources;
			case ShopProductContents.SoldierEquipment:
			case ShopProductContents.Chest:
				return ShopSection.Supplies;
			case ShopProductContents.DraftCard:
				return ShopSection.DraftCards;
			case ShopProductContents.Offer:
				return ShopSection.Offers;
			default:
				Logger.LogError(string.Format("Shop section for product title {0} is not defined.", contents));
				return ShopSection.Resources;
		}
	}

	public static bool IsInSection(this ShopProductContents contents, ShopSection section)
	{
		return contents.GetSection() == section;
	}

	public static string GetPictureMaterialPath(this ShopProduct product)
	{
		return string.Format(SHOP_PRODUCT_PICTURE_MATERIAL_NAME_PATTERN, product.GetMaterialName());
	}

	/// <summary>
	/// Compare ShopProducts by specific criterias.
	/// </summary>
	/// <param name="product1">ShopProduct 1</param>
	/// <param name="product2">ShopProduct 2</param>
	/// <returns>Returns negative integer if product1 less then product2. 
	/// Zero if product1 equal product2. Positive integer if product1 greater then product2.</returns>
	public static int CompareProducts(ShopProduct product1, ShopProduct product2)
	{
		AssertUtils.NotNull(product1, "product1");
		AssertUtils.NotNull(product2, "product2");

		// Products with different contents are ordered by the ShopProductContents enum order
		// alone, without looking at price.
		if (product1.Contents != product2.Contents)
		{
			return CompareProductTypes(product1.Contents, product2.Contents);
		}

		// Each case casts to the concrete product class, so a product whose contents value
		// disagrees with its class throws InvalidCastException.
		switch (product1.Contents)
		{
			case ShopProductContents.Gold:
				return CompareGoldProducts(Shop, (GoldProduct)product1, (GoldProduct)product2);
			case ShopProductContents.Cash:
				return CompareCashProducts((CashProduct)product1, (CashProduct)product2);
			case ShopProductContents.SoldierEquipment:
				return CompareSoldierEquipmentProducts((EquipmentProduct)product1, (EquipmentProduct)product2);
			case ShopProductContents.Chest:
				return CompareChestProducts(product1, product2);
			case ShopProductContents.DraftCard:
				return CompareDraftCardProducts((DraftCardProduct)product1, (DraftCardProduct)product2);
			default:
				// Offers and any other contents are ordered by price alone.
				return ComparePrice(product1.Price, product2.Price);
		}
	}

	/// <summary>
	/// Energy, Supply and Tutorial chests ignore the tier, so Energy gives ChestEnergy. Other
	/// chests append the tier name after the chest name.
	/// </summary>
	public static string GetChestSpriteName(ChestName chestName, ChestTier chestTier)
	{
		string picture = string.Empty;
		if (chestName == ChestName.Energy || chestName == ChestName.Supply || chestName == ChestName.Tutorial)
		{
			picture = chestName.ToString();
		}
		else
		{
			picture = chestName.ToString() + chestTier.ToString();
		}
		return string.Format(CHEST_PICTURE_NAME_PATTERN, picture);
	}

	private static int CompareProductTypes(ShopProductContents contents1, ShopProductContents contents2)
	{
		return contents1.CompareTo(contents2);
	}

	/// <summary>
	/// Once gold has been bought, the arguments are swapped so gold products run from highest price
	/// to lowest; before that, lowest price comes first.
	/// </summary>
	private static int CompareGoldProducts(Shop shop, GoldProduct product1, GoldProduct product2)
	{
		if (shop.WasGoldPurchased)
		{
			return ComparePrice(product2.Price, product1.Price);
		}

		return ComparePrice(product1.Price, product2.Price);
	}

	private static int CompareCashProducts(CashProduct product1, CashProduct product2)
	{
		return ComparePrice(product1.Price, product2.Price);
	}

	/// <summary>
	/// Lower rarity enum value comes first; equal rarities are ordered by comparing item names.
	/// </summary>
	private static int CompareSoldierEquipmentProducts(EquipmentProduct product1, EquipmentProduct product2)
	{
		Rarity product1EquipmentItemRarity = product1.EquipmentItem.Rarity;
		Rarity product2EquipmentItemRarity = product2.EquipmentItem.Rarity;
		int compareRarityResult = product1EquipmentItemRarity.CompareTo(product2EquipmentItemRarity);
		if (compareRarityResult == 0)
		{
			return product1.EquipmentItem.Name.CompareTo(product2.EquipmentItem.Name);
		}

		return compareRarityResult;
	}

	private static int CompareChestProducts(ShopProduct product1, ShopProduct product2)
	{
		int chest1ProductOrder = product1.GetChestProductOrder();
		int chest2ProductOrder = product2.GetChestProductOrder();
		if (chest1ProductOrder == chest2ProductOrder)
		{
			return ComparePrice(product1.Price, product2.Price);
		}
		return chest1ProductOrder.CompareTo(chest2ProductOrder);
	}

	/// <summary>
	/// Chest ranks: free chests 0, ad chests 1, tutorial chests 2, all others 3. Equal ranks fall
	/// back to price order in CompareChestProducts.
	/// </summary>
	private static int GetChestProductOrder(this ShopProduct product)
	{
		if (product is FreeChestProduct)
		{
			return 0;
		}

		if (product is ChestAdProduct)
		{
			return 1;
		}

		if (product is ChestProduct && ((ChestProduct)product).ChestName == ChestName.Tutorial)
		{
			return 2;
		}

		return 3;
	}

	private static int CompareDraftCardProducts(DraftCardProduct product1, DraftCardProduct product2)
	{
		int draftCard1ProductOrder = product1.GetDraftCardProductOrder();
		int draftCard2ProductOrder = product2.GetDraftCardProductOrder();
		if (draftCard1ProductOrder == draftCard2ProductOrder)
		{
			return ComparePrice(product1.Price, product2.Price);
		}

		return draftCard1ProductOrder.CompareTo(draftCard2ProductOrder);
	}

	/// <summary>
	/// Free cards rank 0, non-unlimited paid kinds 2, unlimited Silver 1 and unlimited Supply 3.
	/// Any other unlimited card ranks 4 plus its enum value, so an enum value of 2 gives rank 6,
	/// after Supply.
	/// </summary>
	private static int GetDraftCardProductOrder(this DraftCardProduct product)
	{
		if (product is FreeDraftCardProduct)
		{
			return 0;
		}

		if (product is UnlimitedPaidDraftCardProduct)
		{
			if (product.DraftCardName == DraftCardName.Silver)
			{
				return 1;
			}

			if (product.DraftCardName == DraftCardName.Supply)
			{
				return 3;
			}

			return 4 + (int)product.DraftCardName;
		}

		return 2;
	}

	/// <summary>
	/// Only cash, gold, chest and offer contents have picture rules; other contents log an error
	/// and return the default name.
	/// </summary>
	private static string GetMaterialName(this ShopProduct product)
	{
		switch (product.Contents)
		{
			case ShopProductContents.Cash:
				return string.Format(CASH_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX, product.Id);
			case ShopProductContents.Gold:
				return GetGoldMaterialName(product.Id);
			case ShopProductContents.Chest:
				return GetChestContentsProductMaterialName(product);
			case ShopProductContents.Offer:
				return GetOfferMaterialName((OfferProduct)product);
			default:
				Logger.LogError(string.Format("The picture for product of type {0} is not specified.", product.Contents));
				return SHOP_PRODUCT_DEFAULT_PICTURE_NAME;
		}
	}

	/// <summary>
	/// Chest contents can come from chest products or ad products, so the class decides which
	/// naming rule applies.
	/// </summary>
	private static string GetChestContentsProductMaterialName(ShopProduct product)
	{
		if (product is ChestProduct)
		{
			return GetChestMaterialName((ChestProduct)product);
		}

		if (product is AdProduct)
		{
			return GetAdvertisementMaterialName((AdProduct)product);
		}

		return SHOP_PRODUCT_DEFAULT_PICTURE_NAME;
	}

	private static string GetChestMaterialName(ChestProduct chestProduct)
	{
		// Chest products normally use their id as the picture name. Energy, Supply and Tutorial
		// chests use the shared pattern instead, for example ChestIcons/ChestEnergy.
		string pictureName = chestProduct.Id;
		if (chestProduct.ChestName == ChestName.Energy || chestProduct.ChestName == ChestName.Supply ||
			chestProduct.ChestName == ChestName.Tutorial)
		{
			pictureName = string.Format(CHEST_PICTURE_NAME_PATTERN, chestProduct.ChestName);
		}

		return string.Format(CHEST_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX, pictureName);
	}

	private static string GetAdvertisementMaterialName(AdProduct advertisementProduct)
	{
		if (advertisementProduct is ChestAdProduct)
		{
			// Ad chests always use the tierless pattern with the chest name.
			string pictureName = string.Format(CHEST_PICTURE_NAME_PATTERN, ((ChestAdProduct)advertisementProduct).ChestName);
			return string.Format(CHEST_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX, pictureName);
		}

		return SHOP_PRODUCT_DEFAULT_PICTURE_NAME;
	}

	private static string GetGoldMaterialName(string productId)
	{
		// Takes the last dot-separated segment of the id and title-cases it in the current
		// culture, so an id ending in .SMALL gives GoldIcons/Small. An id without dots is used
		// whole.
		var productIdDetails = productId.Split(new[] { '.' });
		string pictureName = productIdDetails[productIdDetails.Length - 1];
		pictureName = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(pictureName.ToLower());
		return string.Format(GOLD_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX, pictureName);
	}

	private static string GetOfferMaterialName(OfferProduct product)
	{
		// Creates a fresh config provider on each call and looks up the picture by the product's
		// offer configuration id.
		OfferConfiguration cfg = new GameConfigProvider().OfferConfiguration;
		return string.Format(OFFER_PRODUCT_PICTURE_MATERIAL_FOLDER_PREFIX, cfg.GetOfferProductPicture(product.OffetConfigurationId));
	}
}
