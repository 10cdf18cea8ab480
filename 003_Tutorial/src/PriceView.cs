/*
 * Fills a price label and a currency icon. A real-money price shows the store's formatted text
 * with no icon; any other price shows a formatted amount and a sprite chosen by the kind of price.
 */
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Shows a price: its amount beside the icon of its currency, or the store's own text for a price
/// in real money.
/// </summary>
public sealed class PriceView : MonoBehaviour
{
    [Tooltip("Label showing the amount of the price.")]
    [SerializeField]
    private UILabel amountLabel;

    [Tooltip("Sprite showing the currency of the price.")]
    [SerializeField]
    private UISprite currencyIcon;

    public void ShowPrice(Price price)
    {
        AssertUtils.NotNull(price, "price");

        // Showing a price reactivates a view that Hide deactivated.
        gameObject.SetActive(true);

        var priceInRealCurrency = price as PriceInRealCurrency;
        if (priceInRealCurrency != null)
        {
            currencyIcon.gameObject.SetActive(false);
            amountLabel.text = priceInRealCurrency.FormattedPrice;
            return;
        }

        currencyIcon.gameObject.SetActive(true);
        currencyIcon.TrySetSpritePicture(GetCurrencySpriteName(price), false);
        amountLabel.text = NumberFormatUtils.GetFormatedLongInteger((long)price.Amount);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private static string GetCurrencySpriteName(Price price)
    {
        var priceInDraftCardParts = price as PriceInDraftCardParts;
        // A price in draft card parts shows its part's sprite; every other price shows the sprite
        // of its currency type.
        return priceInDraftCardParts != null ? priceInDraftCardParts.PartName.GetSpriteName() : price.Type.GetSpriteName();
    }
}
