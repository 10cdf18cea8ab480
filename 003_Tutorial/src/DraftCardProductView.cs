/*
 * Base for draft card views. After the base setup, it colors the background from the card name,
 * loads the card picture from resources, and paints the holder sprites from the card's shop color
 * settings. The holder color goes to the protected virtual SetupHolder(Color), which does nothing
 * here, so subclasses that own a holder sprite override it.
 */
using Dranera.Troopers.Common;

using UnityEngine;

public abstract class DraftCardProductView : ShopProductView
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

    IResourceHelper resourceHelper = new ResourcesHelper();

	DraftCardProduct DraftCardProduct
	{
		get
		{
		    return (DraftCardProduct)Product;
		}
    }

    protected DraftCardProductView() { }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        background.color = gameColorsSettings.ShopDraftCardBackground.GetShopDraftCardBackgroundColor(DraftCardProduct.DraftCardName);

        SetPicture(DraftCardProduct.DraftCardName);
        // Resolves to the private DraftCardName overload, not to the virtual Color hook.
        SetupHolder(DraftCardProduct.DraftCardName);
    }

    protected virtual void SetupHolder(Color holderColor)
    {
    }

    private void SetPicture(DraftCardName draftCardName)
    {
        Texture draftCardTexture = resourceHelper.LoadTexture(DraftCardUtils.GetCreativeSpritePath(draftCardName));
        draftCardPicture.mainTexture = draftCardTexture;
    }

    void SetupHolder(DraftCardName draftCardName)
    {
        var shopColorSettings = gameColorsSettings.GetDraftCardShopColorSettings(draftCardName);

        foreach (var sprite in innerProductHolderSprites)
        {
            sprite.color = shopColorSettings.InnerColor;
        }

        foreach (var sprite in outerProductHolderSprites)
        {
            sprite.color = shopColorSettings.OuterColor;
        }

        // Resolves to the virtual Color overload, which is the extension point for subclasses.
        SetupHolder(shopColorSettings.HolderColor);
    }
}
