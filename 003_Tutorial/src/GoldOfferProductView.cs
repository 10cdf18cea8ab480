/*
 * Displays a gold-offer shop product. Initialize runs the base setup, fills two labels with the
 * formatted regular and offer gold amounts, and loads the product picture's material. CanShow
 * accepts only GoldOfferProduct instances, and the cast in the private property depends on that.
 */
using Dranera.Troopers;
using Dranera.Unity;
using UnityEngine;

public class GoldOfferProductView : ShopProductView
{
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    [SerializeField]
    private UITexture productPicture;

    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel offerGoldCountLabel;

    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel regularGoldCountLabel;

    /// <summary>
    /// The cast throws InvalidCastException for any other product type, so it only succeeds for
    /// products that CanShow accepts.
    /// </summary>
    private GoldOfferProduct GoldOfferProduct
    {
        get
        {
            return (GoldOfferProduct)Product;
        }
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        // The regular and offer amounts go to separate labels, so the view can show the base gold
        // count next to the offer's count.
        regularGoldCountLabel.text = NumberFormatUtils.GetFormatedLongInteger(GoldOfferProduct.RawRegularGoldContent);
        offerGoldCountLabel.text = NumberFormatUtils.GetFormatedLongInteger(GoldOfferProduct.RawGoldContent);

        productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(product));
    }

    public override bool CanShow(ShopProduct product)
    {
        return product is GoldOfferProduct;
    }
}
