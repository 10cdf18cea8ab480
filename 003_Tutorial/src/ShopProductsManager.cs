/*
 * Base for the shop's product managers. Subclasses rebuild their list in Update, expose it through
 * GetProducts, and raise the three shared events through the protected On methods.
 * AuthorizationController is read from the global game context on each access.
 */
using System;
using System.Collections.Generic;

public abstract class ShopProductsManager
{
    protected AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    public event Action ProductAcquiringStarted;
    public event Action<ProductAcquiringFinishedEventArgs> ProductAcquiringFinished;
    public event Action ProductsUpdated;

    public abstract void Update();
    public abstract IEnumerable<ShopProduct> GetProducts();

    protected void OnProductAcquiringStarted()
    {
        // The local copy keeps a handler removed between the null check and the call from causing
        // a null invocation.
        var handler = ProductAcquiringStarted;

        if (handler != null)
        {
            handler();
        }
    }

    protected void OnProductAcquiringFinished(ProductAcquiringFinishedEventArgs args)
    {
        var handler = ProductAcquiringFinished;

        if (handler != null)
        {
            handler(args);
        }
    }

    protected void OnProductsUpdated()
    {
        var handler = ProductsUpdated;

        if (handler != null)
        {
            handler();
        }
    }
}
