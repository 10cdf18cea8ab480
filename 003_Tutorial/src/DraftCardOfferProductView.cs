/*
 * Shows a time-limited offer for a draft card. Initialize loads the card's picture from resources,
 * colors the background, inner, outer and holder sprites from the card's color settings, and
 * starts the expiry timer. Every click opens the buy draft card popup, whether or not the product
 * can be acquired right now.
 */
using Dranera.Troopers.Common;

using UnityEngine;

public class DraftCardOfferProductView : ShopProductView
{
    [SerializeField]
    UITexture draftCardPicture;
    [SerializeField]
    UISprite background;
    [SerializeField]
    UISprite[] innerProductHolderSprites;
    [SerializeField]
    UISprite[] outerProductHolderSprites;
    [SerializeField]
    GameColorsSettings gameColorsSettings;

    [SerializeField]
    UISprite holder;

    [SerializeField]
    UITimerView timerView;

    IResourceHelper resourceHelper = new ResourcesHelper();

    DraftCardOfferProduct OfferProduct
    {
        get
        {
            return (DraftCardOfferProduct)Product;
        }
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        var draftCardName = OfferProduct.DraftCardName;

        Texture draftCardTexture = resourceHelper.LoadTexture(DraftCardUtils.GetCreativeSpritePath(draftCardName));
        draftCardPicture.mainTexture = draftCardTexture;

        // The background color comes from a separate per-card table, not from the holder color
        // settings read next.
        background.color = gameColorsSettings.ShopDraftCardBackground.GetShopDraftCardBackgroundColor(draftCardName);

        var shopColorSettings = gameColorsSettings.GetDraftCardShopColorSettings(draftCardName);

        // Every sprite in each array gets the same color; an empty array paints nothing.
        foreach (var sprite in innerProductHolderSprites)
        {
            sprite.color = shopColorSettings.InnerColor;
        }

        foreach (var sprite in outerProductHolderSprites)
        {
            sprite.color = shopColorSettings.OuterColor;
        }

        SetupHolder(shopColorSettings.HolderColor);

        SetupTimer();
    }

    public override bool CanShow(ShopProduct product)
    {
        return product is DraftCardOfferProduct;
    }

    protected override void OnAcquiringAvailable()
    {
        PopupManager.ShowBuyDraftCardPopup((DraftCardOfferProduct)Product);
    }

    protected override void OnAcquiringUnavailable()
    {
        PopupManager.ShowBuyDraftCardPopup((DraftCardOfferProduct)Product);
    }

    private void SetupHolder(Color holderColor)
    {
        holder.color = holderColor;
    }

    void SetupTimer()
    {
        var timer = OfferProduct.Timer;
        string description = Loc.GetTranslation("Shop", "OfferExpireTimerFormat");
        // The localized format is passed as the static text around the remaining time, which is
        // drawn with the ShortCoupleTimeComponentTrimmed format.
        var drawInfo = new TimerDrawInfo(timer, TimeSpanStringFormat.ShortCoupleTimeComponentTrimmed, description);
        timerView.Show(drawInfo);
    }
}
