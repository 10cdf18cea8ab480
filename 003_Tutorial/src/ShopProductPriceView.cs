using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// The price on a shop tile: a zero price reads as free.
/// </summary>
public sealed class ShopProductPriceView : MonoBehaviour
{
    [Tooltip("View showing a price that is not zero.")]
    [SerializeField]
    private PriceView priceView;

    [Tooltip("Game object shown in place of a zero price.")]
    [SerializeField]
    private GameObject freeLabelRoot;

    public void ShowPrice(Price price)
    {
        AssertUtils.NotNull(price, "price");

        freeLabelRoot.SetActive(price.IsZero);
        if (price.IsZero)
        {
            priceView.Hide();
        }
        else
        {
            priceView.ShowPrice(price);
        }
    }
}
