using System;
using System.Collections.Generic;

/// <summary>
/// The platform's store: loads the products on sale, takes purchases and hands each paid
/// transaction to the game one at a time, until the game closes it (or postpones it to a later
/// session).
/// </summary>
public interface IPurchaseManager
{
    event Action<string> BillingIsNotSupported;

    event Action PurchasesLoaded;

    event Action<string> PurchasesFailedToBeLoaded;

    /// <summary>
    /// A paid transaction is handed to the game, with its receipt to confirm.
    /// </summary>
    event Action<PurchaseTransactionStartedEventArgs> PurchaseTransactionStarted;

    event Action<PurchaseTransactionStartedEventArgs> RestoreTransactionStarted;

    event Action<string> PurchaseTransactionFailed;

    event Action<string> PurchaseTransactionCanceled;

    event Action PurchaseTransactionClosed;

    event Action RestoreTransactionsFinished;

    event Action<string> RestoreTransactionsFailed;

    bool HasPendingTransactions { get; }

    void Initialize();

    void LoadPurchases(string[] purchasesIds);

    IList<PurchaseRepresentationData> GetPurchases();

    void StartPurchaseTransaction(string purchaseId);

    void StartPendingPurchaseTransaction();

    void CloseCurrentPurchaseTransaction();

    void PostponeCurrentPurchaseTransaction();

    void RestoreTransactions();

    /// <summary>
    /// Stops hearing the store: the game that replaces this one has its own manager.
    /// </summary>
    void Release();
}
