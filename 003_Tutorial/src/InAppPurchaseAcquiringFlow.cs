/// <summary>
/// Buys a product in the store: the store takes the payment and hands the paid transaction over,
/// and the server confirms it. A purchase that the store refuses or the player cancels fails.
/// </summary>
public sealed class InAppPurchaseAcquiringFlow : ShopProductAcquiringFlow
{
    /// <summary>
    /// Tag under which this flow logs the store's refusals and cancellations.
    /// </summary>
    private const string PURCHASE_TAG = "PURCHASE";

    private readonly IPurchaseManager purchaseManager;
    private readonly IShopComponent shopComponent;
    private readonly AuthorizationController authorizationController;
    private readonly Player player;
    /// <summary>
    /// A transaction that the store starts counts as this flow's only when its receipt's
    /// TransactionId equals this value.
    /// </summary>
    private readonly string purchaseId;

    public InAppPurchaseAcquiringFlow(IPurchaseManager purchaseManager, IShopComponent shopComponent, AuthorizationController authorizationController, Player player,
        string purchaseId)
    {
        AssertUtils.NotNull(purchaseManager, "purchaseManager");
        // Only the manager and the id are checked here; the shop component, authorization
        // controller and player are passed on to the confirmation flow as they are.
        AssertUtils.NotEmpty(purchaseId, "purchaseId");

        this.purchaseManager = purchaseManager;
        this.shopComponent = shopComponent;
        this.authorizationController = authorizationController;
        this.player = player;
        this.purchaseId = purchaseId;
    }

    public override void StartAcquiring()
    {
        // The store may answer within the call, so the handlers come first.
        AddEventHandlers();
        purchaseManager.StartPurchaseTransaction(purchaseId);
    }

    private void AddEventHandlers()
    {
        // All three handlers stay attached until one of these events ends the flow, and each
        // handler that ends it detaches all three, so the flow finishes once.
        purchaseManager.PurchaseTransactionStarted += PurchaseManager_PurchaseTransactionStarted;
        purchaseManager.PurchaseTransactionFailed += PurchaseManager_PurchaseTransactionFailed;
        purchaseManager.PurchaseTransactionCanceled += PurchaseManager_PurchaseTransactionCanceled;
    }

    private void RemoveEventHandlers()
    {
        purchaseManager.PurchaseTransactionStarted -= PurchaseManager_PurchaseTransactionStarted;
        purchaseManager.PurchaseTransactionFailed -= PurchaseManager_PurchaseTransactionFailed;
        purchaseManager.PurchaseTransactionCanceled -= PurchaseManager_PurchaseTransactionCanceled;
    }

    /// <summary>
    /// A transaction of another product belongs to another flow.
    /// </summary>
    private void PurchaseManager_PurchaseTransactionStarted(PurchaseTransactionStartedEventArgs e)
    {
        // A non-matching transaction leaves the handlers in place, so this flow keeps waiting for
        // its own.
        if (e.Receipt.TransactionId != purchaseId)
        {
            return;
        }

        // Detaching before confirming means a store failure or cancellation raised later cannot
        // also fail this flow after confirmation has begun.
        RemoveEventHandlers();

        // From here the confirmation flow decides the outcome: its success or failure becomes this
        // flow's success or failure.
        var confirmationFlow = new PurchaseConfirmationFlow(purchaseManager, shopComponent, authorizationController, player, false);
        confirmationFlow.ConfirmationSucceeded += OnAcquireSucceeded;
        confirmationFlow.ConfirmationFailed += OnAcquireFailed;
        confirmationFlow.ConfirmPurchase(e.Receipt);
    }

    private void PurchaseManager_PurchaseTransactionFailed(string message)
    {
        Logger.Log(string.Format("The store refused the purchase {0}: {1}", purchaseId, message), PURCHASE_TAG);

        // Failed and canceled events carry no product id, so whichever arrives first while
        // attached ends this flow.
        RemoveEventHandlers();
        OnAcquireFailed();
    }

    private void PurchaseManager_PurchaseTransactionCanceled(string message)
    {
        Logger.Log(string.Format("The purchase {0} was cancelled: {1}", purchaseId, message), PURCHASE_TAG);

        RemoveEventHandlers();
        OnAcquireFailed();
    }
}
