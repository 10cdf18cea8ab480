using UnityEngine;

/// <summary>
/// Shows a chest for sale with its price; confirming the price buys it, and the popup closes once
/// the chest is bought.
/// </summary>
public sealed class PopupBuyChest : Popup
{
    [Tooltip("Texture showing the chest's picture.")]
    [SerializeField]
    private UITexture productPicture;

    [Tooltip("Label describing what the chest holds.")]
    [SerializeField]
    private UILabel descriptionLabel;

    [Tooltip("Button showing the chest's price and confirming its purchase.")]
    [SerializeField]
    private UIPriceConsumeConfirmation buyButton;

    private ChestProduct chestProduct;

    private void Start()
    {
        buyButton.PriceConsumeConfirmed += BuyButton_PriceConsumeConfirmed;
    }

    public void Setup(ChestProduct chestProduct)
    {
        AssertUtils.NotNull(chestProduct, "chestProduct");

        this.chestProduct = chestProduct;

        SetCaption(ShopLocUtils.GetLocalizedName(chestProduct));
        descriptionLabel.text = ShopLocUtils.GetLocalizedDescription(chestProduct);
        productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(chestProduct));
        buyButton.Show(chestProduct.Price);
    }

    private void BuyButton_PriceConsumeConfirmed()
    {
        // A failed purchase leaves the popup open, so the player can try again or close it.
        var acquiringBinding = new ProductAcquiringBinding(chestProduct, Hide);
        acquiringBinding.Execute();
    }
}
