/*
 * Immutable bundle of a shop product with its tagline, summary and benefit list, all set once by
 * the constructor. The benefit list is stored by reference, so later changes to the caller's list
 * show through.
 */
using System.Collections.Generic;

public sealed class ShopProductInfo {

    public ShopProductInfo(string tagline, string summary, ShopProduct product, IList<ShopProductBenefit> benefits) {
        Tagline = tagline;
        Summary = summary;
        Product = product;
        Benefits = benefits;
    }

    public string Tagline { get; private set; }
    public string Summary { get; private set; }
    public ShopProduct Product { get; private set; }
    public IList<ShopProductBenefit> Benefits { get; private set; }
}
