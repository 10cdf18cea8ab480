using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

/// <summary>
/// Sells a draft card product through its view: the chosen number of cards is bought when the
/// player can pay for it, and ClosePopupAfterAcquiring is raised once the purchase has succeeded.
/// A price the player cannot cover opens the dialog that offers the missing currency.
/// </summary>
public sealed class PremiumSummonPresenter
{
    private readonly PremiumSummonView view;

    private IDraftCardProduct product;
    private Dictionary<int, Price> priceOptions;

    public PremiumSummonPresenter(PremiumSummonView view)
    {
        AssertUtils.NotNull(view, "view");

        this.view = view;
        view.OptionSelected += View_OptionSelected;
    }

    public event Action ClosePopupAfterAcquiring;

    private IPriceCollector PriceCollector
    {
        get { return GameContext.Game.Player; }
    }

    public void Setup(IDraftCardProduct product)
    {
        AssertUtils.NotNull(product, "product");

        this.product = product;
        priceOptions = product.GetPriceOptions();
        view.Show(product.DraftCardName, priceOptions);
    }

    private void View_OptionSelected(int amount)
    {
        var price = priceOptions[amount];
        if (!PriceCollector.CanCoverPrice(price))
        {
            PopupManager.ShowCannotCoverPriceDialog(price);
            return;
        }

        // The outcome may be reported within Acquire, so the handler comes first.
        var productAcquiring = (IProductAcquiring)product;
        productAcquiring.AcquireFinished += Product_AcquireFinished;
        product.Acquire(amount);
    }

    private void Product_AcquireFinished(ProductAcquiringFinishedEventArgs e)
    {
        ((IProductAcquiring)product).AcquireFinished -= Product_AcquireFinished;
        if (e.IsSucceeded)
        {
            OnClosePopupAfterAcquiring();
        }
    }

    private void OnClosePopupAfterAcquiring()
    {
        var handler = ClosePopupAfterAcquiring;
        if (handler != null)
        {
            handler();
        }
    }
}
