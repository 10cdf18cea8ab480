/*
 * Shows a regular gold product with a description and picture. It keeps the base click behavior,
 * so an acquirable product is acquired at once without a confirmation dialog, and an unavailable
 * one does nothing.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class GoldProductView : ShopProductView
{
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    [SerializeField]
    private UITexture productPicture;

    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel descriptionLabel;

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        descriptionLabel.text = ShopLocUtils.GetLocalizedDescription(product);
        productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(product));
    }

    public override bool CanShow(ShopProduct product)
    {
        return product is RegularGoldProduct;
    }
}
