using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// One section of the shop: the tiles of its products in a scroll view, and the collect effect of a
/// bought product's contents, played from the product's tile.
/// </summary>
public sealed class ShopSectionProductsView : MonoBehaviour
{
    [Tooltip("The section whose products this view shows.")]
    [SerializeField]
    private ShopSection section;

    [Tooltip("Object laying out the tiles of the section's products.")]
    [SerializeField]
    private ShopSectionProductsViewSetup productsSetup;

    [Tooltip("Scroll view holding the tiles.")]
    [SerializeField]
    private UIScrollView scrollView;

    private IList<ShopProduct> products = new List<ShopProduct>();

    public ShopSection Section
    {
        get { return section; }
    }

    public void Show(ShopSectionShowParameters showParameters)
    {
        AssertUtils.NotNull(showParameters, "showParameters");

        gameObject.SetActive(true);

        var scrollParameters = showParameters.ScrollParameters;
        products = showParameters.Shop.GetShopProducts(section);
        // Tiles appear animated when the section comes on screen; a refresh only updates them.
        var setupParameters = new ShopSectionSetupParameters(products, !showParameters.IsViewVisible, scrollParameters.TargetProduct);
        productsSetup.StartSetup(setupParameters);

        if (!scrollParameters.IsPositionKept)
        {
            scrollView.ResetPosition();
        }
    }

    public void Hide()
    {
        productsSetup.ResetSetup();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the collect effect of contents that are applied already.
    /// </summary>
    public void ShowAquiringFx(string productId, PlayerReward contents)
    {
        var settings = new RewardCollectVisualizationSettings(contents, GetFxStartPosition(productId));
        LazyPersistentSingleton<CommonRewardCollectVisualization>.Instance.VisualizeCollect(contents, settings);
    }

    /// <summary>
    /// Plays the collect effect of contents and applies them to the player as it ends.
    /// </summary>
    public void ShowAquiringFx(string productId, ApplicableReward contents)
    {
        var settings = new RewardCollectVisualizationSettings(contents.Value, GetFxStartPosition(productId));
        LazyPersistentSingleton<CommonRewardCollectVisualization>.Instance.VisualizeCollect(contents, settings);
    }

    /// <summary>
    /// The tile of the product, or the section itself for a product bought elsewhere.
    /// </summary>
    private Vector3 GetFxStartPosition(string productId)
    {
        foreach (var product in products)
        {
            if (product.Id == productId && productsSetup.HasProductView(product))
            {
                return productsSetup.GetProductViewPositionGlobal(productId);
            }
        }

        return transform.position;
    }
}
