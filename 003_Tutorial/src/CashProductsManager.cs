/*
 * Builds the shop's cash products from the shop configuration and rebuilds them whenever the
 * player is updated. Update empties the list, creates one product per configured cash entry,
 * subscribes to each product's acquiring events, and then raises the products-updated
 * notification. Acquiring events are passed to the base class. A finished acquisition does not
 * rebuild the list here, so rebuilding depends on the player update.
 */
using System.Collections.Generic;

public sealed class CashProductsManager : ShopProductsManager
{
	private readonly IShopComponent shopComponent;
	private readonly GameConfigProvider cfg = new GameConfigProvider();
	private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

	public CashProductsManager(Player player, IShopComponent shopComponent)
	{
		this.shopComponent = shopComponent;
		player.Updated += Player_Updated;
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

	private void ClearProductsList()
	{
		this.shopProducts.Clear();
	}

	private void InitializeProducts()
	{
		this.ClearProductsList();

		var cashProductsData = this.cfg.ShopConfiguration.GetCashProductsData();
		foreach (CashProductData cashProductData in cashProductsData)
		{
			ShopProduct shopProduct = this.CreateCashProduct(cashProductData);
			this.shopProducts.Add(shopProduct);
		}
	}

	private ShopProduct CreateCashProduct(CashProductData cashProductData)
	{
		CashProduct shopProduct = new CashProduct(this.shopComponent, cashProductData);
		// Each product is subscribed while it is created, before it is added to the list.
		this.AddProductAcquiringEventHandlers(shopProduct);

		return shopProduct;
	}

	private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
	{
		shopProductAcquiring.AcquiringStarted += this.ShopProductAcquiring_AcquiringStarted;
		shopProductAcquiring.AcquireFinished += this.ShopProductAcquiring_AcquireFinished;
	}

	private void Player_Updated()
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
	}
}
