/*
 * Implements IPurchaseManager on top of the GoogleIAB calls and the static GoogleIABManager
 * events, which the constructor subscribes to and Release unsubscribes from. LoadPurchases sends
 * an inventory query. A successful reply rebuilds the product list, queues the purchases it
 * reports, and marks the list as received; only after that does StartPurchaseTransaction buy
 * anything. Each successful purchase is queued, and StartPendingPurchaseTransaction moves one
 * queued purchase at a time into currentTransaction and announces it through
 * PurchaseTransactionStarted. The caller then either closes it, which consumes the product and
 * raises PurchaseTransactionClosed when consumption succeeds, or postpones it.
 */
using System;
using System.Collections.Generic;
using Prime31;
using InAppPurchase = Dranera.Troopers.Common.InAppPurchase;

public sealed class AndroidPurchaseManager : IPurchaseManager
{
    /// <summary>
    /// Purchases confirmed by the store and not yet handed to the caller. Inventory replies and
    /// purchase successes add to it, and StartPendingPurchaseTransaction takes them out one at a
    /// time.
    /// </summary>
    private readonly Queue<GooglePurchase> transactionsQueue;

    /// <summary>
    /// Empty until the first successful inventory reply, which replaces the whole list, so
    /// GetPurchases returns an empty list before loading.
    /// </summary>
    private List<PurchaseRepresentationData> purchases = new List<PurchaseRepresentationData>();
    /// <summary>
    /// Failed at construction and after a failed query, RequestSent while a query is out, and
    /// Successful after a good reply. Only Successful lets StartPurchaseTransaction buy.
    /// </summary>
    private MarketTransactionState currentProductListReceivedState;
    /// <summary>
    /// The transaction handed to the caller and not yet consumed or postponed. While it is
    /// non-null, IsTransactionInProgress is true and no other queued transaction can be started.
    /// </summary>
    private GooglePurchase currentTransaction;
    private string[] productIdentifiers;
    
    private string base64ApiKey;
    
    public AndroidPurchaseManager(string base64ApiKey)
    {
        this.base64ApiKey = base64ApiKey;

        // This is only the initial capacity; the queue grows past 4 entries when needed.
        var queueCapacity = 4;
        transactionsQueue = new Queue<GooglePurchase>(queueCapacity);
		// The handlers are attached before any query is sent, so replies to later Initialize or
		// LoadPurchases calls reach this instance.
		AddGoogleEventsHandlers();

        // Because the state starts at Failed, purchase attempts are rejected until LoadPurchases
        // gets a successful reply.
        currentProductListReceivedState = MarketTransactionState.Failed;
    }

    #region interface IPurchaseManager

    public event Action<string> BillingIsNotSupported;
    public event Action PurchasesLoaded;
    public event Action<string> PurchasesFailedToBeLoaded;
	public event Action<PurchaseTransactionStartedEventArgs> PurchaseTransactionStarted;
	public event Action<PurchaseTransactionStartedEventArgs> RestoreTransactionStarted;
	public event Action<string> PurchaseTransactionFailed;
	public event Action<string> PurchaseTransactionCanceled;
	public event Action PurchaseTransactionClosed;
	public event Action RestoreTransactionsFinished;
	public event Action<string> RestoreTransactionsFailed;

    public bool IsTransactionInProgress { get { return currentTransaction != null; } }
    public bool HasPendingTransactions
    {
        get { return transactionsQueue.Count > 0; }
    }

    private bool IsProductListReceived
    {
        get { return currentProductListReceivedState == MarketTransactionState.Successful; }
    }

    public void Initialize()
    {
        GoogleIAB.init(base64ApiKey);
    }

    public void LoadPurchases(string[] purchasesIds)
    {
        // The list is built only for the log. For example, {"a","b"} gives "a\nb\n".
        string purchasesIdsList = string.Empty;
        foreach (var id in purchasesIds)
        {
            purchasesIdsList += id + "\n";
        }

        Logger.Log(string.Format(
            "Send request to Google server to load purchases with IDs:\n {0}", purchasesIdsList), "PURCHASE");
        
        productIdentifiers = purchasesIds;
        // The state becomes RequestSent here, so purchases are refused until the reply arrives,
        // even if an earlier load succeeded.
        ReceiveProductsFromServer(productIdentifiers);
    }

	public IList<PurchaseRepresentationData> GetPurchases()
	{
		return purchases;
    }

    public void StartPendingPurchaseTransaction()
    {
        // Returning early on an empty queue or an open transaction keeps at most one transaction
        // exposed to the caller at a time.
        if (!HasPendingTransactions || IsTransactionInProgress)
            return;

        currentTransaction = transactionsQueue.Dequeue();
        string info = string.Format(
            "Dequeue next transaction. Transactions left: {4}. Product ID: {0}; Transaction ID: {1}; Receipt: {2}, Quantity: {3}",
            currentTransaction.productId, currentTransaction.orderId,
            currentTransaction.purchaseToken, 1, transactionsQueue.Count);

        Logger.Log(info, "PURCHASE");

        // Listeners receive the store's raw JSON and its signature as a two-element array, in that
        // order.
        var receipt = new object[] { currentTransaction.originalJson, currentTransaction.signature };
        // The product ID, not the order ID, becomes the receipt's TransactionId.
        var eventArgsPurchase = new PurchaseTransactionStartedEventArgs(currentTransaction.productId, receipt);

        OnPurchaseTransactionStarted(eventArgsPurchase);
    }

	/// <summary>
	/// Fails at once through PurchaseTransactionFailed when no successful inventory reply has
	/// arrived, including while a query is still pending.
	/// </summary>
	public void StartPurchaseTransaction(string purchaseId)
	{
	    if (IsProductListReceived)
	    {
	        PurchaseProduct(purchaseId);
	    }
	    else
	    {
            Logger.LogError(string.Format("List of purchases is not received yet."), "PURCHASE");
            OnPurchaseTransactionFailed("List of purchases is not received yet.");
	    }
    }

	/// <summary>
	/// currentTransaction stays set until the consume success or failure handler clears it, so no
	/// other queued transaction can start while consumption is pending.
	/// </summary>
	public void CloseCurrentPurchaseTransaction()
	{
		if (!IsTransactionInProgress)
		{
			Logger.LogWarning(string.Format("No transaction to be finished"), "PURCHASE");
			return;
		}

        Logger.Log(string.Format("Consume product with id: {0}", currentTransaction.productId), "PURCHASE");
        GoogleIAB.consumeProduct(currentTransaction.productId);
	}

	/// <summary>
	/// Drops the current transaction without consuming it and without putting it back in the queue.
	/// The next queued transaction can then be started.
	/// </summary>
	public void PostponeCurrentPurchaseTransaction()
	{
		if (IsTransactionInProgress)
		{
			Logger.LogWarning(string.Format("Postpone current purchase transaction {0}", currentTransaction.productId), "PURCHASE");
			RemoveCurrentTransaction();
		}
    }

    public void RestoreTransactions()
    {
        // This implementation always throws, so callers must not use restore here.
        throw new NotSupportedException("Restore purchases is not supported on the android platform.");
    }

    /// <summary>
    /// Removes each of the eight handlers added by AddGoogleEventsHandlers.
    /// </summary>
    public void Release()
    {
        GoogleIABManager.billingNotSupportedEvent -= GoogleIABManager_BillingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent -= GoogleIABManager_BillingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= GoogleIabManager_OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= GoogleIabManager_OnQueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= GoogleIabManager_OnPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= GoogleIabManager_OnPurchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= GoogleIabManager_OnConsumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= GoogleIabManager_OnConsumePurchaseSucceededEvent;
    }

    #endregion

    /// <summary>
    /// Appends to the existing queue without clearing it, so a second successful inventory reply
    /// adds its purchases behind any that are already queued.
    /// </summary>
    private void InitializePendingTransactions(List<GooglePurchase> googlePurchases)
    {
        foreach (GooglePurchase purchase in googlePurchases)
        {
            transactionsQueue.Enqueue(purchase);
        }
    }

    private void AddGoogleEventsHandlers()
    {
        GoogleIABManager.billingNotSupportedEvent += GoogleIABManager_BillingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent += GoogleIABManager_BillingSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent += GoogleIabManager_OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += GoogleIabManager_OnQueryInventoryFailedEvent;

        GoogleIABManager.purchaseSucceededEvent += GoogleIabManager_OnPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIabManager_OnPurchaseFailedEvent;

        GoogleIABManager.consumePurchaseFailedEvent += GoogleIabManager_OnConsumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GoogleIabManager_OnConsumePurchaseSucceededEvent;
    }

    private void PurchaseProduct(string identifier)
    {        
        Logger.Log(string.Format("Send request to Google server to make purchase of item with id {0}", identifier), "PURCHASE");
        GoogleIAB.purchaseProduct(identifier);
    }

    private void InitializePurchases(List<GoogleSkuInfo> products)
    {
        // The new list is sized to the reply and holds one entry per SKU, in the reply's order.
        purchases = new List<PurchaseRepresentationData>(products.Count);
        foreach (GoogleSkuInfo product in products)
        {
            PurchaseRepresentationData purchase = CreatePurchase(product);
            purchases.Add(purchase);
        }
    }

    private PurchaseRepresentationData CreatePurchase(GoogleSkuInfo product)
    {
        // Null fields become empty strings, so the representation never holds null.
        string id = string.IsNullOrEmpty(product.productId) ? string.Empty : product.productId;
        string title = string.IsNullOrEmpty(product.title) ? string.Empty : product.title;
        string description = string.IsNullOrEmpty(product.description) ? string.Empty : product.description;
        string price = string.IsNullOrEmpty(product.price) ? string.Empty : product.price;
        string currencyCode = string.IsNullOrEmpty(product.priceCurrencyCode) ? string.Empty : product.priceCurrencyCode;

        PurchaseRepresentationData purchase = new PurchaseRepresentationData(id, title, description, price, currencyCode);
        // The micros amount and the raw currency code are only logged, not stored.
        LogPurchaseCreation(purchase, product.priceAmountMicros, product.priceCurrencyCode);
		return purchase;
	}

    private void LogPurchaseCreation(PurchaseRepresentationData purchase, long priceAmountMicros, string priceCurrencyCode)
    {
        string info = string.Format("{0}; PriceAmoumtMicros: {1}, PriceCurrecyCode: {2}",
                                  purchase, priceAmountMicros, priceCurrencyCode);

        // An invalid product is still added to the list; it only produces a warning.
        if(IsPurchaseValid(purchase))
            Logger.Log(info, "PURCHASE");
        else
            Logger.LogWarning("BAD PURCHASE " + info, "PURCHASE");
    }

	private bool IsPurchaseValid(PurchaseRepresentationData purchase)
	{
        // All five fields must be non-empty. A product with only a blank description, for example,
        // counts as invalid.
        return !string.IsNullOrEmpty(purchase.Id) && !string.IsNullOrEmpty(purchase.LocalizedTitle)
            && !string.IsNullOrEmpty(purchase.FormatedPrice) && !string.IsNullOrEmpty(purchase.Description)
            && !string.IsNullOrEmpty(purchase.CurrencySymbol);
	}

    private void ReceiveProductsFromServer(string[] identifiers)
    {
        currentProductListReceivedState = MarketTransactionState.RequestSent;
        GoogleIAB.queryInventory(identifiers);
    }

	private void RemoveCurrentTransaction()
	{
		currentTransaction = null;
	}

    #region event handlers

	/// <summary>
	/// The transaction is cleared before PurchaseTransactionClosed is raised, so listeners already
	/// see no transaction in progress and can start the next queued one.
	/// </summary>
	void GoogleIabManager_OnConsumePurchaseSucceededEvent(GooglePurchase transaction)
	{
		RemoveCurrentTransaction();

		string info = string.Format(
            "Purchase SUCCEDED. Transaction info further. Product ID: {0}; Transaction ID: {1}; Receipt: {2}, Quantity: {3}",
                                    transaction.productId, transaction.orderId,
                                    transaction.purchaseToken, 1);
        Logger.Log(info, "PURCHASE");
		OnPurchaseTransactionClosed();

		// A new config provider is created on each successful consume, after listeners have run,
		// to look up the purchase for analytics by product ID.
		var gameConfig = new GameConfigProvider();
		InAppPurchase parsedPurchase = gameConfig.ShopConfiguration.GetPurchase(transaction.productId);
		AnalyticLogger.LogECommerceInAppPurchase(parsedPurchase);
    }

    void GoogleIabManager_OnConsumePurchaseFailedEvent(string message)
    {
        Logger.Log(string.Format("Purchase has been FAILED. Message: {0}", message), "PURCHASE");

        // The transaction is cleared on failure as well and is not re-queued, so the caller can
        // move on to the next one.
        RemoveCurrentTransaction();
        OnPurchaseTransactionFailed(message);
    }

    /// <summary>
    /// Numeric codes from the purchase failure event. Only UserCanceled is handled separately.
    /// </summary>
    enum ResponseCode
    {
        Ok = 0,
        UserCanceled = 1,
		ServiceUnavailable = 2,
		BillingUnavailable = 3,
		ItemUnavailable = 4,
		DeveloperError = 5,
        Error = 6
    }

    void GoogleIabManager_OnPurchaseFailedEvent(string message, int responseCode)
	{
        // Any code other than 1, including values outside the enum, goes to the default branch.
        // For example, code 7 raises PurchaseTransactionFailed.
        switch ((ResponseCode)responseCode)
		{
			case ResponseCode.UserCanceled:
                Logger.Log(string.Format("Purchase has been Canceled. Message: \"{0}\" {1}", responseCode, message), "PURCHASE");
				OnPurchaseTransactionCanceled(message);
				break;
			default:                
                Logger.Log(string.Format("Purchase has been FAILED. Message: \"{0}\" {1}", responseCode, message), "PURCHASE");
				OnPurchaseTransactionFailed(message);
				break;
		}
	}

	void GoogleIabManager_OnPurchaseSucceededEvent(GooglePurchase transaction)
	{
		// Every success is queued first, so the same dequeue path starts it whether or not another
		// transaction is open.
		transactionsQueue.Enqueue(transaction);
		// While a transaction is open, the new purchase waits in the queue. It starts only when
		// the caller calls StartPendingPurchaseTransaction after closing or postponing the current
		// one.
		if (IsTransactionInProgress) 
        {
            string info = string.Format(
                "Player accepted purchase. PUT IN QUEUE transaction. Current queue capacity: {4}. Product ID: {0}; Transaction ID: {1}; Receipt: {2}, Quantity: {3}",
                                        transaction.productId, transaction.orderId,
                                        transaction.purchaseToken, 1, transactionsQueue.Count);
            Logger.Log(info, "PURCHASE");
        }
        else 
        {
            Logger.Log("Player accepted purchase. START transaction.", "PURCHASE");
            // This dequeues the head of the queue, which may be an older pending purchase rather
            // than the one just received.
            StartPendingPurchaseTransaction();
        }
    }

    void GoogleIabManager_OnQueryInventoryFailedEvent(string errorMessage)
    {
        Logger.Log(string.Format("Products list has failed to be received from Google server. Message: {0}", errorMessage), "PURCHASE");
        // Failed blocks StartPurchaseTransaction until a later load succeeds.
        currentProductListReceivedState = MarketTransactionState.Failed;

        OnPurchasesFailedToBeLoaded(errorMessage);
    }

    void GoogleIabManager_OnQueryInventorySucceededEvent(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfos)
    {
        Logger.Log(string.Format("Products list ({0} items) successfully received from the Google server.", googleSkuInfos.Count), "PURCHASE");
        // The state is set before PurchasesLoaded is raised, so listeners can buy at once. Queued
        // purchases are not started here; listeners must call StartPendingPurchaseTransaction.
        currentProductListReceivedState = MarketTransactionState.Successful;
        
        InitializePurchases(googleSkuInfos);
        InitializePendingTransactions(googlePurchases);

        OnPurchasesLoaded();
	}
    
    void GoogleIABManager_BillingSupportedEvent()
    {
        Logger.Log(string.Format("Billing supported."), "PURCHASE");
    }

	void GoogleIABManager_BillingNotSupportedEvent(string message)
	{
        Logger.Log(string.Format("Billing not supported. Message: {0}", message), "PURCHASE");
		OnBillingIsNotSupported(message);
	}

    #endregion

    private void OnBillingIsNotSupported(string message)
    {
        // Copying the delegate to a local before the null check means a handler removed between
        // the check and the call cannot cause a null invocation. The other raisers follow the same
        // pattern.
        var handler = BillingIsNotSupported;
        if (handler != null)
            handler(message);
    }

    private void OnPurchasesLoaded()
    {
        var handler = PurchasesLoaded;
        if (handler != null)
            handler();
    }

    void OnPurchasesFailedToBeLoaded(string errorMessage)
    {
        var handler = PurchasesFailedToBeLoaded;
        if (handler != null)
            handler(errorMessage);
    }    

	void OnPurchaseTransactionStarted(PurchaseTransactionStartedEventArgs e)
	{
        var handler = PurchaseTransactionStarted;
        if (handler != null)
            handler(e);
	}

    void OnPurchaseTransactionFailed(string error)
    {
        var handler = PurchaseTransactionFailed;
        if (handler != null)
            handler(error);
    }

    void OnPurchaseTransactionCanceled(string message)
    {
        var handler = PurchaseTransactionCanceled;
        if (handler != null)
            handler(message);
    }

    void OnPurchaseTransactionClosed()
	{
        var handler = PurchaseTransactionClosed;
        if (handler != null)
            handler();
	}
}
