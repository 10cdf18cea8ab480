using System;

/// <summary>
/// Confirms a paid store transaction with the server, then closes it in the store. The server
/// answers with the player's purchase totals, which the player takes, and with the gold balance,
/// which the player takes only when asked to: a product that adds its own gold on success must not
/// have it counted twice. A receipt that the server refuses, or that it has already credited, is
/// closed too, so that the store does not hand it over again; a transaction that finds no signed-in
/// player is postponed to a later session.
/// </summary>
public sealed class PurchaseConfirmationFlow
{
    private const string PURCHASE_TAG = "PURCHASE";

    private readonly IPurchaseManager purchaseManager;
    private readonly IShopComponent shopComponent;
    private readonly AuthorizationController authorizationController;
    private readonly Player player;
    private readonly bool isPlayerGoldUpdated;

    private PurchaseReceipt receipt;

    public PurchaseConfirmationFlow(IPurchaseManager purchaseManager, IShopComponent shopComponent, AuthorizationController authorizationController, Player player,
        bool isPlayerGoldUpdated)
    {
        AssertUtils.NotNull(purchaseManager, "purchaseManager");
        AssertUtils.NotNull(shopComponent, "shopComponent");
        AssertUtils.NotNull(authorizationController, "authorizationController");
        AssertUtils.NotNull(player, "player");

        this.purchaseManager = purchaseManager;
        this.shopComponent = shopComponent;
        this.authorizationController = authorizationController;
        this.player = player;
        this.isPlayerGoldUpdated = isPlayerGoldUpdated;
    }

    public event Action ConfirmationSucceeded;

    public event Action ConfirmationFailed;

    /// <summary>
    /// Confirms the store's current transaction, whose receipt this is. While a sign-in is going
    /// on, the confirmation waits for it.
    /// </summary>
    public void ConfirmPurchase(PurchaseReceipt receipt)
    {
        AssertUtils.NotNull(receipt, "receipt");

        this.receipt = receipt;
        if (authorizationController.IsAuthorizationInProgress)
        {
            authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
            authorizationController.LoginFailed += AuthorizationController_LoginFailed;
        }
        else if (player.IsLoggedIn)
        {
            SendConfirmation();
        }
        else
        {
            Postpone();
        }
    }

    private void SendConfirmation()
    {
        Logger.Log(string.Format("Confirm the purchase {0} with the server.", receipt.TransactionId), PURCHASE_TAG);

        var operation = shopComponent.ConfirmInAppPurchase(receipt.ReceiptData);
        operation.Succeeded += Operation_Succeeded;
        operation.InvalidPaymentReceiptError += Operation_InvalidPaymentReceiptError;
        operation.PaymentTransactionExistsError += Operation_PaymentTransactionExistsError;
        operation.Send();
    }

    private void Postpone()
    {
        Logger.LogWarning(string.Format("No signed-in player to confirm the purchase {0}: it waits for a later session.", receipt.TransactionId), PURCHASE_TAG);

        purchaseManager.PostponeCurrentPurchaseTransaction();
        OnConfirmationFailed();
    }

    private void RemoveAuthorizationEventHandlers()
    {
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        authorizationController.LoginFailed -= AuthorizationController_LoginFailed;
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        RemoveAuthorizationEventHandlers();
        SendConfirmation();
    }

    private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        RemoveAuthorizationEventHandlers();
        Postpone();
    }

    private void Operation_Succeeded(PurchaseConfirmedEventArgs e)
    {
        player.SetInAppStats(e.IAPCount, e.IAPTotalUSD);
        if (isPlayerGoldUpdated)
        {
            player.Resources.SetGold(e.GoldAmount);
        }

        purchaseManager.CloseCurrentPurchaseTransaction();
        OnConfirmationSucceeded();
    }

    private void Operation_InvalidPaymentReceiptError()
    {
        Logger.LogError(string.Format("The server refused the receipt of the purchase {0}.", receipt.TransactionId), PURCHASE_TAG);

        purchaseManager.CloseCurrentPurchaseTransaction();
        OnConfirmationFailed();
    }

    private void Operation_PaymentTransactionExistsError()
    {
        Logger.LogWarning(string.Format("The purchase {0} was already confirmed.", receipt.TransactionId), PURCHASE_TAG);

        purchaseManager.CloseCurrentPurchaseTransaction();
        OnConfirmationFailed();
    }

    private void OnConfirmationSucceeded()
    {
        var handler = ConfirmationSucceeded;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnConfirmationFailed()
    {
        var handler = ConfirmationFailed;
        if (handler != null)
        {
            handler();
        }
    }
}
