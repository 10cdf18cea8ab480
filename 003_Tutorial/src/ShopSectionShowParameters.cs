/// <summary>
/// What a section needs to show itself: the shop to take its products from, how to scroll, and
/// whether it is on screen already (then it refreshes without the appearing animation).
/// </summary>
public sealed class ShopSectionShowParameters
{
    public ShopSectionShowParameters(ShopSectionScrollParameters scrollParameters, Shop shop, bool isViewVisible)
    {
        AssertUtils.NotNull(scrollParameters, "scrollParameters");
        AssertUtils.NotNull(shop, "shop");

        ScrollParameters = scrollParameters;
        Shop = shop;
        IsViewVisible = isViewVisible;
    }

    public ShopSectionScrollParameters ScrollParameters { get; private set; }

    public Shop Shop { get; private set; }

    public bool IsViewVisible { get; private set; }
}
