/*
 * Factory for shop REST operations. Each public method builds a URL from the game's server URL
 * plus an endpoint path with its arguments, and returns a new operation sharing this component's
 * web client, failure handler and offer synchronization handler. The operations are only created
 * here; callers attach to Succeeded and call Send, as the offer synchronization handler does.
 * Purchases use the no-data POST operation, and in-app purchase confirmation posts the receipt
 * data and signature as parameters. Offer-progress sync returns an operation whose success carries
 * the progress.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking;
using Dranera.Unity.Common.Networking.Rest;
using System;

[SuppressMessage("ReSharper", "StringLiteralTypo")]
public sealed class ShopComponent : RestComponent, IShopComponent
{
    private readonly IOffersSynchronizationHandler offersSynchronizationHandler;

    public ShopComponent(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler)
        : base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// Casts back the handler stored by RestComponent; the constructor takes
    /// ITroopersOperationsFailureHandler, so the cast holds for instances built through it.
    /// </summary>
    private ITroopersOperationsFailureHandler TroopersOperationsFailureHandler
    {
        get { return (ITroopersOperationsFailureHandler)OperationsFailureHandler; }
    }

    /// <summary>
    /// Read on each use, so every URL is built from the server URL of the game current at creation
    /// time.
    /// </summary>
    private Game Game
    {
        get { return GameContext.Game; }
    }

    public IAsyncOperation<EventArgs> BuyCash(int amount)
    {
        Logger.Log("Create BUY CASH operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/shop/buy/cash/{0}";
        // Example: amount 500 gives <server URL>/api/shop/buy/cash/500.
        var url = string.Format(urlMask, amount);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> BuyChest(ChestName chestName)
    {
        Logger.Log("Create BUY CHEST operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/shop/buy/chest/{0}";
        // Enum arguments are cast to int, so the path carries the numeric value rather than the
        // enum name.
        var url = string.Format(urlMask, (int)chestName);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> BuyDraftCard(DraftCardName draftCardName, PriceType draftCardPriceType, int amount)
    {
        Logger.Log("Create BUY DRAFT CARD operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/shop/buy/draftcard/{0}/{1}/{2}";
        // Path segments in order are name, price type and amount; if the two enums had values 2
        // and 1 and amount were 5, the path would end in /draftcard/2/1/5.
        var url = string.Format(urlMask, (int)draftCardName, (int)draftCardPriceType, amount);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> BuyConsumableItem(ConsumableItemName consumableItemName)
    {
        Logger.Log("Create BUY CONSUMABLE ITEM operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/shop/buy/consumable/{0}";
        var url = string.Format(urlMask, (int)consumableItemName);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public ConfirmTransactionOperation ConfirmInAppPurchase(object[] data)
    {
        // data must hold at least two strings, purchase data then signature. A shorter array
        // throws IndexOutOfRangeException and a non-string element throws InvalidCastException.
        // The request always goes through the confirmation that includes a signature.
        return ConfirmGoldPurchaseAndroid((string)data[0], (string)data[1]);
    }

    public IAsyncOperation<EventArgs> BuyEquipmentItem(EquipmentItemName name, Rarity rarity)
    {
        Logger.Log("Create BUY EQUIPMENT ITEM operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/shop/buy/equipment/{0}/{1}";
        var url = string.Format(urlMask, (int)name, (int)rarity);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> BuyAllEquipmentItem(EquipmentItemName name, Rarity rarity)
    {
        Logger.Log("Create BUY ALL EQUIPMENT ITEMS operation.", "NETWORKING");

        // Same arguments and URL layout as BuyEquipmentItem, but under the buyall path.
        string urlMask = Game.ServerUrl + "/api/shop/buyall/equipment/{0}/{1}";
        var url = string.Format(urlMask, (int)name, (int)rarity);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    public IAsyncOperation<EventArgs> AcceptOffer(string offerId)
    {
        Logger.Log("Create ACCEPT OFFER operation.", "NETWORKING");

        string urlMask = Game.ServerUrl + "/api/shop/offers/{0}/accept";
        // offerId is inserted into the path unchanged.
        var url = string.Format(urlMask, offerId);
        return new NoResponseDataOnSuccessOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url, RequestType.Post);
    }

    private ConfirmTransactionOperation ConfirmGoldPurchaseIOS(string transactionReceipt)
    {
        var parameters = new Dictionary<string, string>
        {
            {Constants.PurchaseRequestKeyReceiptData, transactionReceipt}
        };

        Logger.Log(string.Format("Create a network operation for CONFIRM TRANSACTION with properties {0}", parameters[Constants.PurchaseRequestKeyReceiptData]), "NETWORKING");

        var url = Game.ServerUrl + "/api/shop/purchase";
        return new ConfirmTransactionOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, parameters, url);
    }

    private ConfirmTransactionOperation ConfirmGoldPurchaseAndroid(string purchaseData, string signature)
    {
        // Both values go into the request parameters under the purchase constants' keys; the log
        // line shows only the receipt data.
        var parameters = new Dictionary<string, string>
        {
            {Constants.PurchaseRequestKeyReceiptData, purchaseData},
            {Constants.PurchaseRequestKeySignature, signature}
        };

        Logger.Log(string.Format("Create a network operation for CONFIRM TRANSACTION with properties {0}", parameters[Constants.PurchaseRequestKeyReceiptData]), "NETWORKING");

        var url = Game.ServerUrl + "/api/shop/purchase";
        return new ConfirmTransactionOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, parameters, url);
    }

    public IAsyncOperation<OfferProgressEventArgs> SynchronizeOfferProgress()
    {
        Logger.Log("Create SYNCHRONIZE OFFER PROGRESS operation", "NETWORKING");

        string url = Game.ServerUrl + "/api/shop/offers";
        // The operation receives the same offer synchronization handler that will consume its
        // result.
        return new SynchronizeOffersOperation(WebClient, TroopersOperationsFailureHandler, offersSynchronizationHandler, url);
    }
}
