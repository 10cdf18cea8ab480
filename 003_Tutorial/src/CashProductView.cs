/*
 * Shows a product whose contents are cash, with a description and picture. A click on an
 * acquirable product opens a price confirmation dialog, and its confirm callback, ConfirmAcquire,
 * performs the acquisition. An unaffordable product opens a dialog saying the price can't be
 * covered.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class CashProductView : ShopProductView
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
        // The match is by contents rather than by type, so any product type with cash contents
        // fits this view.
        return product.Contents == ShopProductContents.Cash;
    }

    protected override void OnAcquiringAvailable()
    {
        string titleText = Loc.GetTranslation("Shop", "BuyCashProductConfirmationTitle");
        string confirmationMessage = GetAcquireConfirmationMessage();
        PopupManager.ShowPriceConfirmationDialog(titleText, confirmationMessage, Product.Price, ConfirmAcquire);
    }

    protected override void OnAcquiringUnavailable()
    {
        PopupManager.ShowCannotCoverPriceDialog(Product.Price);
    }
}
