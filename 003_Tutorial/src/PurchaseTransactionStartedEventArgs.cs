/// <summary>
/// Carries the receipt for a started purchase transaction. The constructor wraps the purchase ID
/// and raw receipt data in a PurchaseReceipt whose TransactionId is that purchase ID.
/// </summary>
public class PurchaseTransactionStartedEventArgs
{
    public PurchaseTransactionStartedEventArgs(string purchaseId, object[] receiptData)
    {
        Receipt = new PurchaseReceipt(purchaseId, receiptData);
    }

    public PurchaseReceipt Receipt { get; private set; }
}

public class PurchaseReceipt
{
    public PurchaseReceipt(string id, object[] receiptData)
    {
        TransactionId = id;
        ReceiptData = receiptData;
    }

    public string TransactionId { get; private set; }
    public object[] ReceiptData { get; private set; }
}
