/*
 * Base class for every shop product view. Initialize checks the product with the subclass's
 * CanShow, stores it, sets the localized name and calls the virtual UpdateView. UpdateView
 * refreshes the price, the new-arrival marker and the discount, and subclasses extend it. A click
 * plays the button sound and routes to OnAcquiringAvailable or OnAcquiringUnavailable depending on
 * Product.CanAcquire. By default the first acquires right away and the second does nothing.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;
using System;
using UnityEngine;

public abstract class ShopProductView : CacheObject
{
    const String DISCOUNT_TEXT_FORMAT = "-{0}%";
    /// <summary>
    /// Null until Initialize runs; the members below read it without a null check, so Initialize
    /// must come first.
    /// </summary>
    public ShopProduct Product { get; private set; }

    [Tooltip("Component responsible for visualization of any price in game.")]
	[SerializeField]
	private ShopProductPriceView priceView;
	protected ShopProductPriceView PriceView { get { return priceView; } }

	[Tooltip("The label showing the caption shop's item.")]
    [SerializeField]
	private UILabel nameLabel;

    [Tooltip("Game object indicating whether the shop product is new arrival or not.")]
    [SerializeField]
    private GameObject newIndicator;

    [Tooltip("Label, indicating the value of discount if it is available.")]
    [SerializeField]
    private UILabel discountValueLabel;

    [Tooltip("Game object, indicating if discount is available for the chest product.")]
    [SerializeField]
    private GameObject discountAvailableIndicator;

    public abstract bool CanShow(ShopProduct product);

    protected ShopProductView() {}

    public virtual void Initialize(ShopProduct product)
    {
        // Rejects a mismatched product before anything is stored, so subclass casts of Product can
        // rely on CanShow.
        if(!CanShow(product))
            throw new ArgumentException(String.Format("The view of type {0} is not suitable for visualization of the shop's product of type {1}",
                GetType().Name, product.GetType().Name));

        SetProduct(product);

        nameLabel.text = ShopLocUtils.GetLocalizedName(product);

        // UpdateView is virtual, so subclass overrides run here, before the code that follows a
        // subclass's base.Initialize call.
        UpdateView();
    }

    public virtual void UpdateView()
    {
        SetPrice(Product.Price);
        UpdateNewArrivalIndicator();
        UpdateDiscount();
    }

	protected void Acquire()
	{
	    Product.Acquire();
	}

	protected string GetAcquireConfirmationMessage()
	{
	    // The Cash branch casts Product to GoldProduct and the Gold branch casts it to CashProduct
	    // to get the content amount, so a mismatched product throws InvalidCastException. Any
	    // other price type logs an error and falls back to the cash message with zero content.
	    switch(Product.Price.Type)
	    {
	        case PriceType.Cash:
                return PopupDefaultsLocUtils.GetDefaultBuyForCashMessage(ShopLocUtils.GetLocalizedName(Product), NumberFormatUtils.GetFormatedLongInteger((int)Product.Price.Amount), NumberFormatUtils.GetFormatedLongInteger(((GoldProduct)Product).RawGoldContent));
            case PriceType.Gold:
                return PopupDefaultsLocUtils.GetDefaultBuyForGoldMessage(ShopLocUtils.GetLocalizedName(Product), NumberFormatUtils.GetFormatedLongInteger((int)Product.Price.Amount), NumberFormatUtils.GetFormatedLongInteger(((CashProduct)Product).RawCashContent));
            default:
                Logger.LogError(String.Format("String no acquire confirmation message specified for price type {0}", Product.Price.Type));
                return PopupDefaultsLocUtils.GetDefaultBuyForCashMessage(ShopLocUtils.GetLocalizedName(Product), NumberFormatUtils.GetFormatedLongInteger((int)Product.Price.Amount), NumberFormatUtils.GetFormatedLongInteger(0));
	    }
	}

	protected virtual void OnAcquiringAvailable()
	{
		Acquire();
	}

	protected virtual void OnAcquiringUnavailable()
	{
	}

    protected void SetVisiblePrice(Boolean isVisible)
    {
        // Unity object truthiness: this is skipped when no price view is assigned.
        if (priceView)
        {
			priceView.gameObject.SetActive(isVisible);
		}
    }

	protected virtual void ConfirmAcquire()
	{
		Acquire();
	}

	private void SetProduct(ShopProduct product)
    {
        Product = product;
    }

    void UpdateDiscount()
    {
        // Only a positive discount is shown; zero or negative hides the indicator and leaves the
        // label text unchanged.
        if (Product.NormDiscount > 0)
        {
            ShowDiscount(Product.NormDiscount);
			return;
		}
        HideDiscount();
    }

    void ShowDiscount(Double discountValue)
    {
        discountValueLabel.text = GetDiscountValueText(discountValue);
        discountAvailableIndicator.SetActive(true);
    }

    void HideDiscount()
    {
        discountAvailableIndicator.SetActive(false);
    }

    String GetDiscountValueText(Double discountValue)
    {
        String formatedDiscountValue = NumberFormatUtils.GetFormatedDoublePercentage(discountValue);
        // For example, if the formatter returns 25, the label reads -25%.
        String discountText = String.Format(DISCOUNT_TEXT_FORMAT, formatedDiscountValue);
        return discountText;
    }

    void UpdateNewArrivalIndicator()
    {
        // The indicator is optional; views without one skip this.
        if(newIndicator)
            newIndicator.SetActive(Product.IsNewArrival);
    }


    void SetPrice(Price price)
    {
        if(priceView)
            priceView.ShowPrice(price);
    }

    /// <summary>
    /// Private; it is invoked by name as a UI click message.
    /// </summary>
    private void OnClick()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);
        
        if(Product.CanAcquire())
            OnAcquiringAvailable();
        else
            OnAcquiringUnavailable();
    }
}
