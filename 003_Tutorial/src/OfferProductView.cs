/*
 * Shows an in-app purchase or premium offer with a description, a picture, a configured background
 * color and an expiry timer. Any click opens the offer buy popup, whether or not the product can
 * be acquired right now.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class OfferProductView : ShopProductView
{
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    [SerializeField]
    private UITexture productPicture;

    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel descriptionLabel;

    [Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
    [SerializeField]
    private UITimerView timerView;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private GameColorsSettings gameColorsSettings;

    /// <summary>
    /// The cast relies on both types that CanShow accepts being OfferProduct types; anything else
    /// throws InvalidCastException here.
    /// </summary>
    private OfferProduct OfferProduct { get { return (OfferProduct)Product; } }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        descriptionLabel.text = ShopLocUtils.GetLocalizedDescription(product);
        productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(product));
        background.color = GetBackgroundColor();
        SetupTimer();
    }

    public override bool CanShow(ShopProduct product)
    {
        return product is InAppPurchaseOfferProduct || product is PremiumOfferProduct;
    }

	protected override void OnAcquiringAvailable()
	{
		ShowBuyOfferPopup();
	}

	protected override void OnAcquiringUnavailable()
	{
		ShowBuyOfferPopup();
	}

	void SetupTimer()
	{
		var timer = OfferProduct.Timer;
		// The localized format is the static text drawn around the remaining time.
		string staticPartFormat = Loc.GetTranslation("Shop", "OfferExpireTimerFormat");
		var drawInfo = new TimerDrawInfo(timer, TimeSpanStringFormat.ShortCoupleTimeComponentTrimmed, staticPartFormat);
		timerView.Show(drawInfo);
	}

	private void ShowBuyOfferPopup()
	{
	    PopupManager.ShowOfferBuyPopup(OfferProduct);
	}

	/// <summary>
	/// A two-step lookup: the offer configuration maps the product's OffetConfigurationId to a
	/// color name string, and gameColorsSettings maps that string to the Color.
	/// </summary>
	UnityEngine.Color GetBackgroundColor()
    {
        // A new GameConfigProvider is created on each call.
        OfferConfiguration offerConfiguration = new GameConfigProvider().OfferConfiguration;
        string offerBackgroundColor = offerConfiguration.GetOfferBackgroundColor(OfferProduct.OffetConfigurationId);
        return gameColorsSettings.GetOfferBackgroundColor(offerBackgroundColor);
	}
}
