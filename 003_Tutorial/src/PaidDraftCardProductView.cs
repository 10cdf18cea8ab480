/*
 * Shows an unlimited paid draft card. It fills the base class's holder hook with its own sprite,
 * and every click opens the buy draft card popup regardless of availability.
 */
using Dranera.Troopers.Common;

using UnityEngine;

public sealed class PaidDraftCardProductView : DraftCardProductView
{
    [SerializeField]
    UISprite holder;

    UnlimitedPaidDraftCardProduct UnlimitedPaidDraftCardProduct
    {
        get
        {
		    return (UnlimitedPaidDraftCardProduct)Product;
		}
	}

    public override bool CanShow(ShopProduct product)
    {
        return product is UnlimitedPaidDraftCardProduct;
    }

    protected override void OnAcquiringAvailable()
    {
        PopupManager.ShowBuyDraftCardPopup((UnlimitedPaidDraftCardProduct)Product);
    }

    protected override void OnAcquiringUnavailable()
    {
        PopupManager.ShowBuyDraftCardPopup((UnlimitedPaidDraftCardProduct)Product);
    }

    /// <summary>
    /// Called from DraftCardProductView.Initialize with the card's holder color.
    /// </summary>
    protected override void SetupHolder(Color holderColor)
    {
        holder.color = holderColor;
    }
}
