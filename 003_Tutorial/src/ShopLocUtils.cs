/// <summary>
/// Names and descriptions of the shop's products, keyed by the product's id.
/// </summary>
public static class ShopLocUtils
{
    public static string GetLocalizedName(ShopProduct product)
    {
        return Loc.GetTranslation("Shop", string.Format("{0}_Name", product.Id));
    }

    public static string GetLocalizedDescription(ShopProduct product)
    {
        return Loc.GetTranslation("Shop", string.Format("{0}_Description", product.Id));
    }
}
