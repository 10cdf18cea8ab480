/// <summary>
/// Presents the products of a shop section and reacts to shop events.
/// </summary>
public sealed class ShopSectionProductsPresenter
{
    private readonly ShopSectionProductsView view;
    private readonly Shop shop;
    private readonly PlayerResources playerResources;

    /// <summary>
    /// True after ShowView and false after HideView. ShowView checks it so that repeated calls
    /// subscribe to the shop and resource events only once.
    /// </summary>
    private bool isViewVisible;

    public ShopSectionProductsPresenter(ShopSectionProductsView view, Shop shop, PlayerResources playerResources)
    {
        this.view = view;
        this.shop = shop;
        this.playerResources = playerResources;
    }

    public void ShowView(ShopSectionScrollParameters scrollParams)
    {
        if (!isViewVisible)
        {
            AddEventHandlers();
        }
        // This runs before the flag is set, so the parameters built on the first show carry false
        // and those built on later refreshes carry true.
        UpdateView(scrollParams);
        isViewVisible = true;
    }

    public void HideView()
    {
        // Unsubscribes every handler that AddEventHandlers added. Resetting the flag below lets
        // the next ShowView subscribe again.
        RemoveEventHandlers();
        view.Hide();
        isViewVisible = false;
    }

    private void AddEventHandlers()
    {
        this.playerResources.Updated += this.Resources_Updated;
        this.shop.ProductsListUpdated += this.Shop_ProductsListUpdated;
        this.shop.ProductAcquiringStarted += this.Shop_ProductAcquiringStarted;
        this.shop.ProductAcquiringFinished += this.Shop_ProductAcquiringFinished;
        this.shop.RestorePurchasesFinished += this.Shop_RestorePurchasesFinished;
    }

    private void RemoveEventHandlers()
    {
        this.playerResources.Updated -= this.Resources_Updated;
        this.shop.ProductAcquiringStarted -= this.Shop_ProductAcquiringStarted;
        this.shop.ProductAcquiringFinished -= this.Shop_ProductAcquiringFinished;
        this.shop.RestorePurchasesFinished -= this.Shop_RestorePurchasesFinished;
        this.shop.ProductsListUpdated -= this.Shop_ProductsListUpdated;
    }

    /// <summary>
    /// Every refresh path comes through here and rebuilds the show parameters from the current shop
    /// state and the visibility flag.
    /// </summary>
    private void UpdateView(ShopSectionScrollParameters scrollParams)
    {
        var showParams = new ShopSectionShowParameters(scrollParams, this.shop, this.isViewVisible);
        this.view.Show(showParams);
    }

    private static void ShowRestrorePurchasesSucceededNotification()
    {
        string title = Loc.GetTranslation("PopupMisc", "RestorePurchasesTitle");
        string message = Loc.GetTranslation("PopupMisc", "RestorePurchasesSuccessText");
        PopupManager.ShowActionConfirmationDialog(title, message);
    }

    private static void ShowRestrorePurchasesFailedNotification()
    {
        string title = Loc.GetTranslation("PopupMisc", "RestorePurchasesTitle");
        string message = Loc.GetTranslation("PopupMisc", "RestorePurchasesFailureText");
        PopupManager.ShowActionConfirmationDialog(title, message);
    }

    /// <summary>
    /// Chooses between two ShowAquiringFx overloads. When the purchase contents were already
    /// applied, the reward's Value is passed; otherwise the reward object itself is passed.
    /// </summary>
    private void ShowAcquiringFx(bool isProductContentsApplied, string productId, ApplicableReward productContents)
    {
        if (isProductContentsApplied)
        {
            this.view.ShowAquiringFx(productId, productContents.Value);
        }
        else
        {
            this.view.ShowAquiringFx(productId, productContents);
        }
    }

    private void Shop_ProductAcquiringStarted()
    {
        ProgressHUD.Instance.Show();
    }

    /// <summary>
    /// The HUD opened in Shop_ProductAcquiringStarted is closed on every finish, whether or not it
    /// succeeded. The acquiring effect plays only on success.
    /// </summary>
    private void Shop_ProductAcquiringFinished(ProductAcquiringFinishedEventArgs e)
    {
        ProgressHUD.Instance.Hide();
        if (e.IsSucceeded)
        {
            ShowAcquiringFx(e.IsProductContentsApplied, e.ProductId, e.ProductContentsAsReward);
        }
    }

    /// <summary>
    /// The restore result is shown in a confirmation popup with a shared title and either a success
    /// or a failure message.
    /// </summary>
    private void Shop_RestorePurchasesFinished(RestorePurchasesFinishedEventArgs e)
    {
        if (e.IsSucceeded)
        {
            ShowRestrorePurchasesSucceededNotification();
        }
        else
        {
            ShowRestrorePurchasesFailedNotification();
        }
    }

    /// <summary>
    /// Both a changed products list and changed player resources redraw the section with scroll
    /// parameters built from true.
    /// </summary>
    private void Shop_ProductsListUpdated()
    {
        UpdateView(new ShopSectionScrollParameters(true));
    }

    private void Resources_Updated()
    {
        UpdateView(new ShopSectionScrollParameters(true));
    }
}
