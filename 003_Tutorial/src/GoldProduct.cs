using Dranera.Troopers.Common;

/// <summary>
/// A pack of gold bought in the store for real money: the store takes the payment, the server
/// confirms it, and the gold is then added to the player.
/// </summary>
public abstract class GoldProduct : ShopProduct
{
    private readonly AuthorizationController authorizationController;
    private readonly IPurchaseManager purchaseManager;
    private readonly IShopComponent shopComponent;
    private readonly Player player;
    private readonly PurchaseRepresentationData purchaseRepresentationData;
    private readonly GameConfigProvider gameConfigProvider = new GameConfigProvider();

    protected GoldProduct(AuthorizationController authorizationController, IPurchaseManager purchaseManager, IShopComponent shopComponent, Player player,
        PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
        : base(purchaseRepresentationData.Id, ShopProductContents.Gold, new ShopProductAlwaysNotNewMarker())
    {
        AssertUtils.NotNull(authorizationController, "authorizationController");
        AssertUtils.NotNull(purchaseManager, "purchaseManager");
        AssertUtils.NotNull(shopComponent, "shopComponent");
        AssertUtils.NotNull(player, "player");
        AssertUtils.NotNull(inAppPurchaseData, "inAppPurchaseData");

        this.authorizationController = authorizationController;
        this.purchaseManager = purchaseManager;
        this.shopComponent = shopComponent;
        this.player = player;
        this.purchaseRepresentationData = purchaseRepresentationData;
        InAppPurchaseData = inAppPurchaseData;
    }

    /// <summary>
    /// The store's price, as the store formats it.
    /// </summary>
    public override Price Price
    {
        get { return new PriceInRealCurrency(purchaseRepresentationData.FormatedPrice, (double)InAppPurchaseData.PriceUSD); }
    }

    public override double NormDiscount
    {
        get { return gameConfigProvider.ShopConfiguration.GetInAppPurchaseNormDiscountValue(Id); }
    }

    /// <summary>
    /// The gold that the player gets for this pack.
    /// </summary>
    public virtual int RawGoldContent
    {
        get { return InAppPurchaseData.GoldContent; }
    }

    protected InAppPurchase InAppPurchaseData { get; private set; }

    protected GameConfigProvider GameConfigProvider
    {
        get { return gameConfigProvider; }
    }

    protected override ApplicableReward ContentsAsReward
    {
        get { return new ApplicableReward(new PlayerReward(0, RawGoldContent), player); }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new InAppPurchaseAcquiringFlow(purchaseManager, shopComponent, authorizationController, player, Id);
    }
}
