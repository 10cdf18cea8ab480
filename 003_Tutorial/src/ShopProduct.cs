using System;
using Dranera.Troopers.Common;

/// <summary>
/// Base of the shop's products. Each Acquire builds a fresh acquiring flow and reports its outcome
/// through AcquireFinished, with the product's contents as a reward: applied here on success unless
/// the product leaves that to whoever shows the purchase. The player pays and collects the rewards.
/// </summary>
public abstract class ShopProduct : IProductAcquiring
{
    private readonly ShopProductNewArrivalMarker newArrivalMarker;

    protected ShopProduct(string id, ShopProductContents contents, ShopProductNewArrivalMarker newArrivalMarker)
    {
        AssertUtils.NotNull(id, "id");
        AssertUtils.NotNull(newArrivalMarker, "newArrivalMarker");

        Id = id;
        Contents = contents;
        this.newArrivalMarker = newArrivalMarker;
    }

    public event Action<IProductAcquiring> AcquiringStarted;

    public event Action<ProductAcquiringFinishedEventArgs> AcquireFinished;

    public string Id { get; private set; }

    public ShopProductContents Contents { get; private set; }

    public abstract Price Price { get; }

    public bool IsNewArrival
    {
        get { return newArrivalMarker.IsNew; }
    }

    /// <summary>
    /// The discount shown on the product, from 0 (none) to 1.
    /// </summary>
    public virtual double NormDiscount
    {
        get { return 0; }
    }

    protected Player Player
    {
        get { return GameContext.Game.Player; }
    }

    protected IPriceCollector PriceCollector
    {
        get { return Player; }
    }

    /// <summary>
    /// What the player gets, as a reward; the empty reward for products whose flow delivers them.
    /// </summary>
    protected virtual ApplicableReward ContentsAsReward
    {
        get { return ApplicableReward.Empty; }
    }

    protected virtual bool IsApplyContentsOnAcquireSucceeded
    {
        get { return true; }
    }

    /// <summary>
    /// The Price getter is read here, and subclasses may recompute it on every read.
    /// </summary>
    public virtual bool CanAcquire()
    {
        return PriceCollector.CanCoverPrice(Price);
    }

    public void Acquire()
    {
        OnAcquiringStarted();
        var acquiringFlow = CreateAcquiringFlow();
        acquiringFlow.AcquireSucceeded += AcquiringFlow_AcquireSucceeded;
        acquiringFlow.AcquireFailed += AcquiringFlow_AcquireFailed;
        acquiringFlow.StartAcquiring();
    }

    public void MarkViewed()
    {
        newArrivalMarker.SetViewed();
    }

    protected abstract ShopProductAcquiringFlow CreateAcquiringFlow();

    private void AcquiringFlow_AcquireSucceeded()
    {
        var contents = ContentsAsReward;
        var isContentsApplied = IsApplyContentsOnAcquireSucceeded;
        if (isContentsApplied)
        {
            contents.Apply();
        }

        OnAcquireFinished(new ProductAcquiringFinishedEventArgs(Id, contents, isContentsApplied, true));
    }

    private void AcquiringFlow_AcquireFailed()
    {
        OnAcquireFinished(new ProductAcquiringFinishedEventArgs(Id, ContentsAsReward, false, false));
    }

    private void OnAcquiringStarted()
    {
        var handler = AcquiringStarted;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void OnAcquireFinished(ProductAcquiringFinishedEventArgs e)
    {
        var handler = AcquireFinished;
        if (handler != null)
        {
            handler(e);
        }
    }
}
