using System.Collections.Generic;

/// <summary>
/// Base class for specific shop products setup.
/// </summary>
public abstract class SpecificShopProductsSetup : UnityEngine.MonoBehaviour
{
    #region Public methods

    /// <summary>
    /// Called after every setup with the sorted views, which may be empty, so overrides must handle
    /// zero tiles.
    /// </summary>
    public abstract void SetupRepositionedViews(IEnumerable<ShopProductView> views, bool animate);

    public abstract void ResetSetup();

    #endregion
}
