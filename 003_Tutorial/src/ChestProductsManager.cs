/*
 * Builds the shop's chest products from the chest sale slots and rebuilds them when sale progress
 * changes or an acquisition finishes. Update empties the list, creates one product per slot,
 * subscribes to each product's acquiring events, and raises the products-updated notification.
 * Free slots become free chest products whose marker follows the slot's free availability. Every
 * other slot becomes an unlimited paid chest product that is never marked new.
 */
using System.Collections.Generic;

public sealed class ChestProductsManager : ShopProductsManager
{
	private readonly ChestSaleProgress chestSaleProgress;
	private readonly IShopComponent shopComponent;
	private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

	public ChestProductsManager(ChestSaleProgress chestSaleProgress, IShopComponent shopComponent)
	{
		this.shopComponent = shopComponent;
		this.chestSaleProgress = chestSaleProgress;

		// Every change in sale progress triggers a full rebuild through Update.
		chestSaleProgress.Updated += this.ChestSaleProgress_Updated;
	}

	public override void Update()
	{
		this.InitializeProducts();
		this.OnProductsUpdated();
	}

	public override IEnumerable<ShopProduct> GetProducts()
	{
		return this.shopProducts;
	}

	private void InitializeProducts()
	{
		this.ClearProductsList();

		IEnumerable<ChestSaleSlot> chestSaleSlots = this.chestSaleProgress.SaleSlots;
		foreach (ChestSaleSlot chestSaleSlot in chestSaleSlots)
		{
			ShopProduct shopProduct = this.CreateShopProduct(chestSaleSlot);
			this.shopProducts.Add(shopProduct);
			this.AddProductAcquiringEventHandlers(shopProduct);
		}
	}

	private ShopProduct CreateShopProduct(ChestSaleSlot chestSaleSlot)
	{
		// Slots are split by runtime type, so any slot that is not a free slot, whatever its
		// subclass, is built as a paid product.
		if (chestSaleSlot is FreeChestSaleSlot)
		{
			return this.CreateFreeChestProduct(chestSaleSlot);
		}

		return this.CreateUnlimitedPaidChestProduct(chestSaleSlot);
	}

	private ShopProduct CreateFreeChestProduct(ChestSaleSlot chestSaleSlot)
	{
		FreeChestSaleSlot freeChestSaleSlot = (FreeChestSaleSlot)chestSaleSlot;
		ChestNewArrivalIdentity chestNewArrivalIdentity = new ChestNewArrivalIdentity(freeChestSaleSlot.ChestName);
		FreeChestNewArrivalMarker newArrivalMarker = new FreeChestNewArrivalMarker(chestNewArrivalIdentity, freeChestSaleSlot);
		return new FreeChestProduct(this.shopComponent, freeChestSaleSlot, newArrivalMarker);
	}

	private ShopProduct CreateUnlimitedPaidChestProduct(ChestSaleSlot chestSaleSlot)
	{
		return new UnlimitedPaidChestProduct(this.shopComponent, chestSaleSlot, new ShopProductAlwaysNotNewMarker());
	}

	private void ClearProductsList()
	{
		this.shopProducts.Clear();
	}

	private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
	{
		shopProductAcquiring.AcquiringStarted += this.ShopProductAcquiring_AcquiringStarted;
		shopProductAcquiring.AcquireFinished += this.ShopProductAcquiring_AcquireFinished;
	}

	private void ChestSaleProgress_Updated()
	{
		this.Update();
	}

	private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring product)
	{
		this.OnProductAcquiringStarted();
	}

	private void ShopProductAcquiring_AcquireFinished(ProductAcquiringFinishedEventArgs e)
	{
		this.OnProductAcquiringFinished(e);
		// Rebuilds the list after every finished acquisition, in addition to the rebuild on
		// progress updates.
		this.Update();
	}
}
