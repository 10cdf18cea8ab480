/*
 * Toggles a label saying the shop has no offers, as a setup step run after product views are
 * repositioned. SetupRepositionedViews keeps only the views whose product contents are Offer. It
 * shows the label when none remain and hides it otherwise. ResetSetup always hides it, so the
 * label stays off until the next setup pass decides again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.Utils.Unity.Editor;

public class OfferProductsSetup : SpecificShopProductsSetup
{
    #region Inspector variables

    /// <summary>
    /// The label indicating, that there is now offers.
    /// </summary>
    [SerializeField]
    private UILabel noOffersLabel;

    #endregion

    #region Public methods

    public override void SetupRepositionedViews(IEnumerable<ShopProductView> views, bool animate)
    {
        var offerProductViews = GetOfferShopProductViews(views);
        if (offerProductViews.Count == 0)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void ResetSetup()
    {
        Hide();
    }

    #endregion

    #region Private methods

    private IList<ShopProductView> GetOfferShopProductViews(IEnumerable<ShopProductView> views)
    {
        var offerProductViews = views.Where(v => v.Product.Contents == ShopProductContents.Offer);
        return offerProductViews.ToArray();
    }

    private void Show()
    {
        noOffersLabel.gameObject.SetActive(true);
    }

    private void Hide()
    {
        noOffersLabel.gameObject.SetActive(false);
    }

    #endregion
}
