using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

/// <summary>
/// Section extra for soldier equipment products: an underline spanning their tiles, anchored to the
/// first tile, plus a countdown to the next equipment restock.
/// </summary>
public sealed class EquipmentProductsSetup : SpecificShopProductsSetup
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
	/// Object responsible for anchoring of the view to the set of equipment product views.
	/// </summary>
	[Tooltip("Object responsible for anchoring of the view to the set of equipment product views.")]
    [SerializeField]
	private FollowTransform viewAnchor = null;
	
	/// <summary>
	/// Timer visualizing countdown of the moment, when equipment products in shop will be updated.
	/// </summary>
	[Tooltip("Timer visualizing countdown of the moment, when equipment products in shop will be updated.")]
    [SerializeField] 
    private TimerView equipmentProdutsUpdateTimer = null;

    /// <summary>
    /// Sprite underlying all the equipment item views.
    /// </summary>
    [Tooltip("Sprite underlying all the equipment item views.")]
    [SerializeField]
    private UISprite underlineSprite = null;

    #endregion

    #region Public methods

    /// <summary>
    /// Called after the layout has positioned the views, so tile positions read here are already
    /// final. With no equipment tiles the whole extra, timer included, is hidden.
    /// </summary>
    public override void SetupRepositionedViews(IEnumerable<ShopProductView> views, bool animate)
    {
        var equipmentProductViews = GetEquipmentShopProductViews(views);
        if (equipmentProductViews.Count > 0)
        {
            Show();
            Setup(equipmentProductViews, animate);
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Clearing the anchor target first stops the view from following a tile that may be pooled
    /// before the next setup.
    /// </summary>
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

    private void Hide()
    {
        viewAnchorOffsetRoot.gameObject.SetActive(false);
        // The timer is hidden separately, so it does not depend on being a child of the offset
        // root.
        equipmentProdutsUpdateTimer.Hide();
    }

    /// <summary>
    /// Requires at least one view, since the first one gives the tile width. The width is computed
    /// before the anchor because the anchor offset depends on it.
    /// </summary>
    private void Setup(IList<ShopProductView> equipmentProductViews, bool animate)
    {
        var productViewWidth = GetProductViewWidth(equipmentProductViews[0]);
        var underlineWidth = GetUnderlineWidth(equipmentProductViews, productViewWidth);
        SetupAnchor(equipmentProductViews, underlineWidth, productViewWidth);
        SetUnderlineWidth(underlineWidth, animate);
        // The timer is shown again on every setup, so after Hide it reappears with the underline.
        SetupTimer();
    }
    
    private float GetProductViewWidth(ShopProductView view)
    {
        return NGUIMath.CalculateRelativeWidgetBounds(view.transform).size.x;
    }
    
    private void SetupTimer()
    {
        var updateTimer = GetEquipmentProductsUpdateTimer();
        var timerDrawFormat = Loc.GetTranslation("Shop", "EquipmentProductsUpdateTimerFormat");
        var timerDrawInfo = new TimerDrawInfo(updateTimer, TimeSpanStringFormat.ShortCoupleTimeComponentTrimmed, timerDrawFormat);
        equipmentProdutsUpdateTimer.Show(timerDrawInfo);
    }
    
    private ITimer GetEquipmentProductsUpdateTimer()
    {
        return GameContext.Game.Player.EquipmentSaleProgress.Timer;
    }
    
    private IList<ShopProductView> GetEquipmentShopProductViews(IEnumerable<ShopProductView> views)
    {
        // Keeps the input order, which is the sorted scroll order, so element 0 is the leftmost
        // tile.
        var equipmentProductViews = views.Where(v => v.Product.Contents == ShopProductContents.SoldierEquipment);
        return equipmentProductViews.ToArray();
    }

    /// <summary>
    /// Assumes equal tile widths and equal spacing, measured from the first two tiles. No gap is
    /// added after the last tile, so the line ends at its right edge. Example: width 100, x
    /// step 120, 3 tiles gives 300 + 20*2 = 340.
    /// </summary>
    private float GetUnderlineWidth(IList<ShopProductView> equipmentShopProductViews, float productViewWidth)
    {
        int equipmentProductViewsCount = equipmentShopProductViews.Count;
        if (equipmentProductViewsCount > 1)
        {
            ShopProductView view1 = equipmentShopProductViews[0];
            ShopProductView view2 = equipmentShopProductViews[1];
            Vector3 positionDeltaBetweenViews = view2.transform.localPosition - view1.transform.localPosition; 
            // Negative if tiles overlap, which shortens the result.
            float horizontalGapBetweenViews = positionDeltaBetweenViews.x - productViewWidth;
            float horizontalGapBetweenViewsToTheRightOfView = horizontalGapBetweenViews;
            return productViewWidth * equipmentProductViewsCount + horizontalGapBetweenViews * (equipmentProductViewsCount - 1);
        }
        
        return productViewWidth;
    }

    private void SetUnderlineWidth(float width, bool animate)
    {
        // Stops any running width animation, so two animations never write the sprite at once.
        StopAllCoroutines();
        if (animate)
        {
            StartCoroutine(SetUnderlineWidthCoroutine(width));
        }
        else
        {
            // The cast truncates toward zero, so 320.7 becomes 320.
            underlineSprite.SetDimensions((int)width, underlineSprite.height);
        }
    }

    private IEnumerator SetUnderlineWidthCoroutine(float maxWidth)
    {
        // Starts from zero so the line grows out from its left edge.
        underlineSprite.SetDimensions(0, underlineSprite.height);
        float timePassed = 0f;
        while (timePassed < UPDATE_UNDERLINE_WIDTH_DURATION)
        {
            yield return null;
            // Time advances after the yield, so the first frame already shows nonzero progress.
            // The ratio can exceed 1 on the last frame, which the final set below covers.
            timePassed += Time.deltaTime;
            var width = maxWidth * EasingUtils.Evaluate(Easing.InOutSine, timePassed / UPDATE_UNDERLINE_WIDTH_DURATION);
            underlineSprite.SetDimensions((int)width, underlineSprite.height);
        }
        // Snaps to the exact width whatever the easing gave on the last frame.
        underlineSprite.SetDimensions((int)maxWidth, underlineSprite.height);
    }
    
    private void SetupAnchor(IList<ShopProductView> equipmentProductViews, float underlineWidth, float productViewWidth)
    {
        Transform viewAnchorPoint = GetViewAnchorPoint(equipmentProductViews);
        float viewAnchorPointOffset = GetViewAnchorPointOffset(underlineWidth, productViewWidth);
        
        viewAnchor.Target = viewAnchorPoint;
        // Moves the view from the first tile's centre to the underline's centre, since the anchor
        // follows that tile.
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
    /// Equipment product views to base to.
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
    /// Since the head of the equipment underline should be anchored, the offset bringing it to the center (gotten in this method)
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
        // Half the span minus half a tile. Example: 340/2 - 100/2 = 120.
        return (underlineWidth / 2) - (productViewWidth / 2);
    }

    private void ResetAnchor()
    {
        viewAnchor.Target = null;
    }
    
    #endregion
}
