using System.Collections.Generic;

/// <summary>
/// The products that a section lays out, whether their tiles should appear animated, and the
/// product at which the appearing starts (null for the first).
/// </summary>
public sealed class ShopSectionSetupParameters
{
    public ShopSectionSetupParameters(IList<ShopProduct> products, bool isPrefereAnimatedReposition, ShopProduct startAtProduct)
    {
        AssertUtils.NotNull(products, "products");

        Products = products;
        IsPrefereAnimatedReposition = isPrefereAnimatedReposition;
        StartAtProduct = startAtProduct;
    }

    public IList<ShopProduct> Products { get; private set; }

    public bool IsPrefereAnimatedReposition { get; private set; }

    public ShopProduct StartAtProduct { get; private set; }
}
