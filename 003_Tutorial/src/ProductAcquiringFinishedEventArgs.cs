/*
 * Result of one shop product acquisition, set once at construction: product id, the contents as an
 * applicable reward, whether those contents were applied, and whether it succeeded.
 * GoldProductsManager reads IsSucceeded to mark the gold offer accepted.
 */
using System;

public sealed class ProductAcquiringFinishedEventArgs : EventArgs
{
    public ProductAcquiringFinishedEventArgs(string productId, ApplicableReward productContentsAsReward, bool isProductContentsApplied, bool isSucceeded)
    {
        ProductId = productId;
        ProductContentsAsReward = productContentsAsReward;
        IsProductContentsApplied = isProductContentsApplied;
        IsSucceeded = isSucceeded;
    }

    public string ProductId { get; private set; }
    public ApplicableReward ProductContentsAsReward { get; private set; }
    public bool IsProductContentsApplied { get; private set; }
    public bool IsSucceeded { get; private set; }
}
