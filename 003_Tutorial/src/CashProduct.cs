/*
 * A shop product that trades gold for cash, using the amounts in a CashProductData. Its id comes
 * from the data and it uses ShopProductAlwaysNotNewMarker. The reward it reports adds the cash and
 * subtracts the gold price, and acquisition runs through a CashAcquiringFlow built from the shop
 * component and the data.
 */
using Dranera.Troopers.Common;

public sealed class CashProduct : ShopProduct
{
    private readonly IShopComponent shopComponent;
    private readonly CashProductData productData;

    public CashProduct(IShopComponent shopComponent, CashProductData productData)
        : base(productData.Id, ShopProductContents.Cash, new ShopProductAlwaysNotNewMarker())
    {
        this.shopComponent = shopComponent;
        this.productData = productData;
    }

    public override Price Price
    {
        get { return GetPrice(); }
    }

    public int RawCashContent
    {
        get { return productData.Amount; }
    }

    protected override bool IsApplyContentsOnAcquireSucceeded
    {
        get { return false; }
    }

    protected override ApplicableReward ContentsAsReward
    {
        get
        {
            // The gold delta is the negated price. For example, Amount 100 and PriceGold 20 give a
            // reward of cash 100 and gold -20.
            var playerReward = new PlayerReward(cash: RawCashContent, gold: -(int)Price.Amount);
            return new ApplicableReward(playerReward, Player);
        }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new CashAcquiringFlow(shopComponent, productData);
    }

    private Price GetPrice()
    {
        return new Price(PriceType.Gold, productData.PriceGold);
    }
}
