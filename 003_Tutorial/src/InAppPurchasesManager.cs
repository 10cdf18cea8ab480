/*
 * Loads the store's purchasable items through an Android purchase manager and keeps the ones the
 * shop configuration knows. The constructor creates the manager, subscribes to its events and
 * initializes it, and the first Update requests the list. A successful load, a failed load and
 * unsupported billing each end in PurchasesUpdated. Pending transactions found after loading are
 * confirmed one at a time through PurchaseConfirmationFlow before the list is published, and
 * restored transactions go through the same confirmation. A successful login publishes the list
 * again from the purchase manager.
 */
using System;
using System.Collections.Generic;
using Dranera.Unity.Common.Core;

public sealed class InAppPurchasesManager
{
    private readonly IPurchaseManager purchaseManager;
    private readonly Player player;
    private readonly IShopComponent shopComponent;
    private readonly AuthorizationController authorizationController;

    /// <summary>
    /// Set when billing is unsupported; together with ArePurchasesInitialized it makes Update skip
    /// loading.
    /// </summary>
    private bool errorLoadingPurchases;
    private readonly GameConfigProvider gameConfiguration = new GameConfigProvider();
    /// <summary>
    /// Cleared and refilled in place by UpdateProductsList and shared with callers through
    /// GetPurchases.
    /// </summary>
    private readonly List<PurchaseRepresentationData> purchases = new List<PurchaseRepresentationData>();

    public InAppPurchasesManager(Player player, IShopComponent shopComponent, AuthorizationController authorizationController)
    {
        this.player = player;
        this.shopComponent = shopComponent;
        this.authorizationController = authorizationController;

        purchaseManager = CreatePurchaseManager();
        InitializePurchaseManager();

        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
    }

    public event Action RestoreTransactionsSucceeded;
    public event Action RestoreTransactionsFailed;
    public event Action PurchasesUpdated;

    /// <summary>
    /// Becomes true after a load fails, after billing turns out to be unsupported, or after a load
    /// with no pending transactions left. It stays false while pending transactions are being
    /// confirmed.
    /// </summary>
    public bool ArePurchasesInitialized { get; private set; }
    public int PurchasesCount
    {
        get { return purchases.Count; }
    }

    public IPurchaseManager PurchaseManager
    {
        get { return purchaseManager; }
    }

    public IList<PurchaseRepresentationData> GetPurchases()
    {
        // Returns the live list, not a copy, so its contents change on the next
        // UpdateProductsList.
        return purchases;
    }

    public void Update()
    {
        // Once initialized or after billing failed, Update only raises PurchasesUpdated again.
        // Before that it requests a load, and the result arrives later through the purchase
        // manager's events.
        if (ArePurchasesInitialized || errorLoadingPurchases)
        {
            OnPurchasesUpdated();
        }
        else
        {
            LoadPurchasesList();
        }
    }

    public void RestorePurchases()
    {
        purchaseManager.RestoreTransactions();
    }

    private IPurchaseManager CreatePurchaseManager()
    {
        // The purchase manager is built with a key read from the app configuration.
        var androidBase64ApiPublicKey = ConfigurationManager<AppConfiguration>.Configuration.Credentials.AndroidBase64ApiPublicKey;
        return new AndroidPurchaseManager(androidBase64ApiPublicKey);
    }

    private void InitializePurchaseManager()
    {
        purchaseManager.BillingIsNotSupported += PurchaseManager_BillingIsNotSupported;

        purchaseManager.PurchasesLoaded += PurchaseManager_PurchasesLoaded;
        purchaseManager.PurchasesFailedToBeLoaded += PurchaseManager_PurchasesFailedToBeLoaded;

        purchaseManager.RestoreTransactionStarted += PurchaseManager_RestoreTransactionStarted;
        purchaseManager.RestoreTransactionsFinished += PurchaseManager_RestoreTransactionsFinished;
        purchaseManager.RestoreTransactionsFailed += PurchaseManager_RestoreTransactionsFailed;

        purchaseManager.PurchaseTransactionClosed += PurchaseManager_PurchaseTransactionClosed;
        // Handlers are attached before Initialize, so events raised during initialization reach
        // them.
        purchaseManager.Initialize();
    }

    private void ClearProductsList()
    {
        purchases.Clear();
    }

    private void UpdateProductsList(IList<PurchaseRepresentationData> purchasesData)
    {
        // Clearing first means ids missing from the configuration are dropped instead of carried
        // over from an earlier load.
        ClearProductsList();

        for (int index = 0; index < purchasesData.Count; ++index)
        {
            var purchaseRepresentationData = purchasesData[index];
            // Only ids the shop configuration knows are kept. For example, if the store returns
            // three items and one id is not configured, the list holds two.
            if (IsPurchaseValid(purchaseRepresentationData))
            {
                purchases.Add(purchaseRepresentationData);
            }
        }

        OnPurchasesUpdated();
    }

    private bool IsPurchaseValid(PurchaseRepresentationData purchaseRepresentationData)
    {
        return gameConfiguration.ShopConfiguration.IsPurchaseExists(purchaseRepresentationData.Id);
    }

    private void LoadPurchasesList()
    {
        var purchasesIds = gameConfiguration.ShopConfiguration.GetPurchasesIds();
        // Requests every purchase id configured for the shop; the result arrives through
        // PurchasesLoaded or PurchasesFailedToBeLoaded.
        purchaseManager.LoadPurchases(purchasesIds);
    }

    private void PurchaseManager_BillingIsNotSupported(string message)
    {
        errorLoadingPurchases = true;
        ArePurchasesInitialized = true;

        Logger.Log("Shop. Billing is not supported.", "PURCHASE");

        OnPurchasesUpdated();
    }

    private void PurchaseManager_PurchasesFailedToBeLoaded(string errorMessage)
    {
        // A failed load still counts as initialized, so later Updates raise PurchasesUpdated with
        // the current, possibly empty, list instead of loading again.
        ArePurchasesInitialized = true;

        Logger.Log("Shop. Purchases load failed.", "PURCHASE");

        OnPurchasesUpdated();
    }

    private void PurchaseManager_PurchasesLoaded()
    {
        Logger.Log("Shop. Purchases are loaded successfully.", "PURCHASE");

        TryFinishPurchasesInitialization();
    }

    private void PurchaseManager_PurchaseTransactionClosed()
    {
    }

    private void TryFinishPurchasesInitialization()
    {
        // Pending transactions are confirmed before the list is published. This method runs again
        // after each confirmation until none remain.
        if (purchaseManager.HasPendingTransactions)
        {
            FinishPendingPurchases();
        }
        else
        {
            ArePurchasesInitialized = true;
            UpdateProductsList(purchaseManager.GetPurchases());
        }
    }

    private void FinishPendingPurchases()
    {
        // The handler removes itself on the first started transaction, so each pending purchase
        // gets one subscription and one confirmation flow.
        purchaseManager.PurchaseTransactionStarted += PurchaseManager_PendingPurchaseTransactionStarted;
        purchaseManager.StartPendingPurchaseTransaction();
    }

    private void PurchaseManager_PendingPurchaseTransactionStarted(PurchaseTransactionStartedEventArgs e)
    {
        Logger.Log("Shop. Pending transaction started.", "PURCHASE");

        purchaseManager.PurchaseTransactionStarted -= PurchaseManager_PendingPurchaseTransactionStarted;

        var purchaseConfirmationFlow = new PurchaseConfirmationFlow(purchaseManager, shopComponent, authorizationController, player, true);
        // Success and failure lead to the same handler, so a failed confirmation does not stop
        // initialization.
        purchaseConfirmationFlow.ConfirmationSucceeded += PurhcaseConfirmationFlow_ConfirmationFinished;
        purchaseConfirmationFlow.ConfirmationFailed += PurhcaseConfirmationFlow_ConfirmationFinished;
        purchaseConfirmationFlow.ConfirmPurchase(e.Receipt);
    }

    private void PurhcaseConfirmationFlow_ConfirmationFinished()
    {
        // This either starts the next pending transaction or, when none remain, marks
        // initialization done and publishes the list.
        TryFinishPurchasesInitialization();

        // The game state is refreshed only after the last pending transaction has been handled.
        if (!purchaseManager.HasPendingTransactions)
        {
            GameContext.Game.RefreshState();
        }
    }

    private void PurchaseManager_RestoreTransactionStarted(PurchaseTransactionStartedEventArgs e)
    {
        Logger.Log("Shop. Restore transaction started.", "PURCHASE");

        var purchaseConfirmationFlow = new PurchaseConfirmationFlow(purchaseManager, shopComponent, authorizationController, player, true);
        purchaseConfirmationFlow.ConfirmationSucceeded += RestorePurhcaseConfirmationFlow_ConfirmationFinished;
        purchaseConfirmationFlow.ConfirmationFailed += RestorePurhcaseConfirmationFlow_ConfirmationFinished;
        purchaseConfirmationFlow.ConfirmPurchase(e.Receipt);
    }

    private void RestorePurhcaseConfirmationFlow_ConfirmationFinished()
    {
        // After each restored purchase is confirmed, the next pending one is started directly.
        // Once none remain, the list is published again.
        if (purchaseManager.HasPendingTransactions)
        {
            purchaseManager.StartPendingPurchaseTransaction();
        }
        else
        {
            UpdateProductsList(purchaseManager.GetPurchases());
        }
    }

    private void PurchaseManager_RestoreTransactionsFailed(string errorMessage)
    {
        OnRestoreTransactionsFailed();
    }

    private void PurchaseManager_RestoreTransactionsFinished()
    {
        OnRestoreTransactionsFinished();
    }

    private void OnRestoreTransactionsFinished()
    {
        // Copying the delegate to a local before the null check keeps a handler removed between
        // the check and the call from causing a null invocation.
        Action handler = RestoreTransactionsSucceeded;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnRestoreTransactionsFailed()
    {
        Action handler = RestoreTransactionsFailed;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnPurchasesUpdated()
    {
        Action handler = PurchasesUpdated;
        if (handler != null)
        {
            handler();
        }
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // Publishes whatever the purchase manager currently holds, filtered by the configuration,
        // after each login.
        UpdateProductsList(purchaseManager.GetPurchases());
    }
}
