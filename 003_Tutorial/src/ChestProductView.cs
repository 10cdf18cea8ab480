/*
 * Base for chest product views: it fills in the description and picture, and a click on an
 * acquirable product opens the chest buy popup. When acquisition is unavailable, the base no-op
 * applies, so nothing happens.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public abstract class ChestProductView : ShopProductView
{
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    [SerializeField]
    private UITexture productPicture;

    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel descriptionLabel;

    protected ChestProductView() {}

    /// <summary>
    /// The cast holds only for products that a subclass's CanShow accepts as chests.
    /// </summary>
    private ChestProduct ChestProduct { get { return (ChestProduct)Product; } }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        descriptionLabel.text = ShopLocUtils.GetLocalizedDescription(product);
        productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(product));
    }

    protected override void OnAcquiringAvailable()
    {
        ShowBuyChestPopup();
    }

    void ShowBuyChestPopup()
    {
        PopupManager.ShowChestBuyPopup(ChestProduct);
    }
}
