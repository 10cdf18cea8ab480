/// <summary>
/// How a shown section scrolls: it keeps its position (a refresh), or scrolls back to its start, or
/// to the product it is opened on.
/// </summary>
public sealed class ShopSectionScrollParameters
{
    public ShopSectionScrollParameters(bool isPositionKept)
    {
        IsPositionKept = isPositionKept;
    }

    public ShopSectionScrollParameters(ShopProduct targetProduct)
    {
        AssertUtils.NotNull(targetProduct, "targetProduct");

        TargetProduct = targetProduct;
    }

    public bool IsPositionKept { get; private set; }

    /// <summary>
    /// The product that the section opens on; null for none.
    /// </summary>
    public ShopProduct TargetProduct { get; private set; }
}
