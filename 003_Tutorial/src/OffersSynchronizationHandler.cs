/*
 * Fetches the player's offer progress from the server and applies it locally. Synchronize looks up
 * the shop component in the game's component container, creates its offer-sync operation and sends
 * it. The success callback passes the received progress to the player's OfferProgress.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking;

public class OffersSynchronizationHandler : IOffersSynchronizationHandler
{
    public OffersSynchronizationHandler()
    {
    }

    private OfferProgress OfferProgress
    {
        get { return GameContext.Game.Player.OfferProgress; }
    }

    private IShopComponent ShopComponent
    {
        get { return GameContext.Game.ComponentContainer.GetComponent<IShopComponent>(); }
    }

    public void Synchronize()
    {
        IShopComponent component = ShopComponent;
        var operation = component.SynchronizeOfferProgress();
        // The handler is attached before Send so it is in place whenever the success event fires.
        operation.Succeeded += Operation_Succeeded;
        operation.Send();
    }

    private void Operation_Succeeded(OfferProgressEventArgs args)
    {
        OfferProgress.Update(args.OfferProgress);
    }
}
