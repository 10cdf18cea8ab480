using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.Utils.Unity.Editor;

/// <summary>
/// Section extra for gold products: an underline across the gold tiles and a label with the offer
/// multiplier. It is shown only while the gold offer has not been accepted.
/// </summary>
public class GoldOfferProductsSetup : SpecificShopProductsSetup
{
    #region Constants

    private const float UPDATE_UNDERLINE_WIDTH_DURATION = 0.3f;

    #endregion

    #region Inspector variables

    /// <summary>
	/// Root game object for the whole view, which can apply offset of the whole view from anchor.
	/// </summary>
	[Tooltip("Root game object for the whole view, which can apply offset of the whole view from anchor.")]
    [SerializeField]
	private Transform viewAnchorOffsetRoot = null;

	/// <summary>
	/// Object responsible for anchoring of the view to the set of offer gold product views.
	/// </summary>
	[Tooltip("Object responsible for anchoring of the view to the set of offer gold product views.")]
    [SerializeField]
	private FollowTransform viewAnchor = null;

    /// <summary>
    /// Sprite underlying all the item views.
    /// </summary>
    [Tooltip("Sprite underlying all the item views.")]
    [SerializeField]
    private UISprite underlineSprite = null;

    /// <summary>
    /// Object responsible for animated show/hide of the view.
    /// </summary>
    [Tooltip("Object responsible for animated show/hide of the view.")]
    [SerializeField]
    private UITransition uiAnimatedTransition = null;

    /// <summary>
    /// The gold offer multiplier indicator label.
    /// </summary>
    [SerializeField]
    private UILabel goldOfferMultiplierLabel;

    #endregion

    #region Public methods

    public override void SetupRepositionedViews(IEnumerable<ShopProductView> views, bool animate)
    {
        var goldProductViews = GetGoldShopProductViews(views);
        // An accepted offer hides the extra even when gold tiles are present.
        if (goldProductViews.Count > 0 && !GetOfferProgress().IsGoldOfferAccepted)
        {
            Show();
            Setup(goldProductViews, animate);
        }
        else
        {
            Hide();
        }
    }

    public override void ResetSetup()
    {
        ResetAnchor();
        Hide();
    }

    #endregion

    #region Private methods


    private void Show()
    {
        viewAnchorOffsetRoot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike Show, this does not touch the transition, which is driven only from
    /// SetUnderlineWidth.
    /// </summary>
    private void Hide()
    {
        viewAnchorOffsetRoot.gameObject.SetActive(false);
    }

    private void Setup(IList<ShopProductView> goldShopProductViews, bool animate)
    {
        var productViewWidth = GetProductViewWidth(goldShopProductViews[0]);
        var underlineWidth = GetUnderlineWidth(goldShopProductViews, productViewWidth);
        SetupAnchor(goldShopProductViews, underlineWidth, productViewWidth);
        SetUnderlineWidth(underlineWidth, animate);
        // The multiplier is cast to int, so a fractional value such as 1.5 shows as 1.
        goldOfferMultiplierLabel.text = string.Format(Loc.GetFormatedTranslation("Shop", "GoldOfferMultiplierMask", (int)GetOfferConfiguration().GoldOfferMultiplier));
    }

    private float GetProductViewWidth(ShopProductView view)
    {
        return NGUIMath.CalculateRelativeWidgetBounds(view.transform).size.x;
    }

    private OfferConfiguration GetOfferConfiguration()
    {
        // A new provider is created on every call. Nothing is cached here.
        var configProvider = new GameConfigProvider();
        return configProvider.OfferConfiguration;
    }

    private OfferProgress GetOfferProgress()
    {
        return GameContext.Game.Player.OfferProgress;
    }

    private IList<ShopProductView> GetGoldShopProductViews(IEnumerable<ShopProductView> views)
    {
        var goldProductViews = views.Where(v => v.Product.Contents == ShopProductContents.Gold);
        return goldProductViews.ToArray();
    }

    /// <summary>
    /// Same span rule as the equipment underline: equal width and spacing taken from the first two
    /// tiles, with the trailing gap dropped. Example: width 80, step 90, 4 tiles gives 320 + 30 -
    /// 10 = 340.
    /// </summary>
    private float GetUnderlineWidth(IList<ShopProductView> shopProductViews, float productViewWidth)
    {
        int shopProductViewsCount = shopProductViews.Count;
        if (shopProductViewsCount > 1)
        {
            ShopProductView view1 = shopProductViews[0];
            ShopProductView view2 = shopProductViews[1];
            Vector3 positionDeltaBetweenViews = view2.transform.localPosition - view1.transform.localPosition;
            float horizontalGapBetweenViews = positionDeltaBetweenViews.x - productViewWidth;
            float horizontalGapBetweenViewsToTheRightOfView = horizontalGapBetweenViews;
            return productViewWidth * shopProductViewsCount + horizontalGapBetweenViews * (shopProductViewsCount - 1) - horizontalGapBetweenViewsToTheRightOfView;
        }

        return productViewWidth;
    }

    private void SetUnderlineWidth(float width, bool animate)
    {
        // Cancels an earlier grow animation before starting a new one or setting the width
        // directly.
        StopAllCoroutines();
        if (animate)
        {
            StartCoroutine(SetUnderlineWidthCoroutine(width));
        }
        else
        {
            // true is passed for the immediate path and false for the animated one, so both paths
            // show the transition.
            uiAnimatedTransition.Show(true);
            underlineSprite.SetDimensions((int)width, underlineSprite.height);
        }
    }

    private IEnumerator SetUnderlineWidthCoroutine(float maxWidth)
    {
        underlineSprite.SetDimensions(0, underlineSprite.height);
        // The width is reset to zero before the transition shows, so an old width never appears.
        uiAnimatedTransition.Show(false);
        float timePassed = 0f;
        while (timePassed < UPDATE_UNDERLINE_WIDTH_DURATION)
        {
            yield return null;
            timePassed += Time.deltaTime;
            var width = maxWidth * EasingUtils.Evaluate(Easing.InOutSine, timePassed / UPDATE_UNDERLINE_WIDTH_DURATION);
            underlineSprite.SetDimensions((int)width, underlineSprite.height);
        }
        // Forces the exact final width after the eased loop ends.
        underlineSprite.SetDimensions((int)maxWidth, underlineSprite.height);
    }

    private void SetupAnchor(IList<ShopProductView> equipmentProductViews, float underlineWidth, float productViewWidth)
    {
        Transform viewAnchorPoint = GetViewAnchorPoint(equipmentProductViews);
        float viewAnchorPointOffset = GetViewAnchorPointOffset(underlineWidth, productViewWidth);

        viewAnchor.Target = viewAnchorPoint;
        viewAnchorOffsetRoot.localPosition = new Vector3(viewAnchorPointOffset, 0f, 0f);
    }

    /// <summary>
    /// Gets the transform of shop product view, which should be used as a base for anchoring.
    /// </summary>
    /// <remarks>
    /// Currently the first product in the scrollview is take as the base, 
    /// since anchoring is applied to the left side of the underline, 
    /// the rest of the underline is relative to it's origin.
    /// </remarks>
    /// <returns>
    /// The view anchor.
    /// </returns>
    /// <param name='equipmentProductViews'>
    /// Product views to base to.
    /// </param>
    private Transform GetViewAnchorPoint(IList<ShopProductView> equipmentProductViews)
    {
        ShopProductView leftSideEquipmentProductView = equipmentProductViews[0];
        return leftSideEquipmentProductView.transform;
    }

    /// <summary>
    /// Gets the horizontal offset of the view anchor point.
    /// </summary>
    /// <remarks>
    /// Anchoring of the scrollview is done to the left side. 
    /// Since the head of the underline should be anchored, the offset bringing it to the center (gotten in this method)
    /// is calculated based on the full width of the underline.
    /// </remarks>
    /// <returns>
    /// The view anchor horizontal offset.
    /// </returns>
    /// <param name='underlineWidth'>
    /// Underline width.
    /// </param>
    /// <param name='productViewWidth'>
    /// Product view width.
    /// </param>
    private float GetViewAnchorPointOffset(float underlineWidth, float productViewWidth)
    {
        // Example: 340/2 - 80/2 = 130.
        return (underlineWidth / 2) - (productViewWidth / 2);
    }

    private void ResetAnchor()
    {
        viewAnchor.Target = null;
    }

    #endregion
}
