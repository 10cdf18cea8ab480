// Stand-in for the game's server: the shop's purchases for the game's own currencies, offers, and
// store purchases (refused: billing is unpaid).
using System;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// Cash for gold, chests, draft cards, consumables and equipment at the configured prices,
    /// offers for their price, and the equipment stock and offers lists. A store receipt is never
    /// valid here.
    /// </summary>
    internal sealed class ShopRoutes
    {
        private readonly GameData data;

        public ShopRoutes(GameServerHost host)
        {
            data = host.Data;
            host.AddRoute("POST", "/api/shop/buy/cash/{amount}", BuyCash);
            host.AddRoute("POST", "/api/shop/buy/chest/{name}", BuyChest);
            host.AddRoute("POST", "/api/shop/buy/draftcard/{name}/{priceType}/{amount}", BuyDraftCard);
            host.AddRoute("POST", "/api/shop/buy/consumable/{name}", BuyConsumable);
            host.AddRoute("POST", "/api/shop/buy/equipment/{name}/{rarity}", BuyEquipment);
            host.AddRoute("POST", "/api/shop/buyall/equipment/{name}/{rarity}", BuyAllEquipment);
            host.AddRoute("POST", "/api/shop/synchronize/equipment", SynchronizeEquipmentSale);
            host.AddRoute("GET", "/api/shop/offers", GetOffers);
            host.AddRoute("POST", "/api/shop/offers/{id}/accept", AcceptOffer);
            host.AddRoute("POST", "/api/shop/purchase", ConfirmPurchase);
        }

        private Reply BuyCash(RouteRequest request)
        {
            int amount = request.Int("amount", ApiErrorCode.CannotBuyCash);
            if (amount <= 0 || !request.Player.Pay(PriceType.Gold, data.Shop.GetCashPriceInGold(amount)))
            {
                throw new ApiException(ApiErrorCode.CannotBuyCash, "Not enough gold for " + amount + " cash.");
            }

            request.Player.Cash += amount;
            return Reply.Empty();
        }

        /// <summary>
        /// The chest of the named sale slot; a free slot gives one chest per availability interval.
        /// </summary>
        private Reply BuyChest(RouteRequest request)
        {
            var player = request.Player;
            var name = request.Enum<ChestName>("name", ApiErrorCode.CannotBuyChest);
            var sale = data.GameConfig.ShopConfig.ChestSalesConfig.FirstOrDefault(item => item.ChestName == name);
            if (sale == null)
            {
                throw new ApiException(ApiErrorCode.CannotBuyChest, "The chest " + name + " is not on sale.");
            }

            if (sale.Price.IsZero)
            {
                if (player.FreeChestSuppliedAt + data.Shop.FreeChestAvailabilityInterval > request.Now)
                {
                    throw new ApiException(ApiErrorCode.CannotBuyChest, "The free chest is not available yet.");
                }

                player.FreeChestSuppliedAt = request.Now;
            }
            else if (!player.Pay(sale.Price))
            {
                throw new ApiException(ApiErrorCode.CannotBuyChest, "Not enough resources.");
            }

            player.AddItem(new ChestIdentity(sale.ChestName, sale.ChestTier), 1);
            return Reply.Empty();
        }

        private Reply BuyDraftCard(RouteRequest request)
        {
            var player = request.Player;
            var name = request.Enum<DraftCardName>("name", ApiErrorCode.CannotBuyDraftCard);
            var priceType = request.Enum<PriceType>("priceType", ApiErrorCode.CannotBuyDraftCard);
            int amount = request.Int("amount", ApiErrorCode.CannotBuyDraftCard);
            var sale = data.GameConfig.ShopConfig.DraftCardSalesConfig.FirstOrDefault(item => item.CardName == name && item.CardPrice.Type == priceType);
            if (sale == null || amount <= 0)
            {
                throw new ApiException(ApiErrorCode.CannotBuyDraftCard, "The draft card " + name + " is not on sale for " + priceType);
            }

            if (sale.CardPrice.IsZero)
            {
                if (amount != 1 || player.FreeDraftCardSuppliedAt + data.Shop.FreeDraftCardAvailabilityInterval > request.Now)
                {
                    throw new ApiException(ApiErrorCode.CannotBuyDraftCard, "The free draft card is not available yet.");
                }

                player.FreeDraftCardSuppliedAt = request.Now;
            }
            else if (!player.Pay(sale.CardPrice * amount))
            {
                throw new ApiException(ApiErrorCode.CannotBuyDraftCard, "Not enough resources.");
            }

            player.AddItem(new DraftCardIdentity(name), amount);
            return Reply.Empty();
        }

        private Reply BuyConsumable(RouteRequest request)
        {
            var player = request.Player;
            var name = request.Enum<ConsumableItemName>("name", ApiErrorCode.CannotBuyConsumableItem);
            var identity = new ConsumableItemIdentity(name);
            if (player.CountItems(identity) >= data.Consumables.GetItemLimit(name))
            {
                throw new ApiException(ApiErrorCode.CannotBuyConsumableItem, "The limit of " + name + " is reached.");
            }

            if (!player.Pay(PriceType.Gold, data.Shop.GetConsumableItemPriceGold(name)))
            {
                throw new ApiException(ApiErrorCode.CannotBuyConsumableItem, "Not enough gold.");
            }

            player.AddItem(identity, 1);
            return Reply.Empty();
        }

        private Reply BuyEquipment(RouteRequest request)
        {
            BuyEquipment(request, false, ApiErrorCode.CannotBuyEquipmentItem);
            return Reply.Empty();
        }

        private Reply BuyAllEquipment(RouteRequest request)
        {
            BuyEquipment(request, true, ApiErrorCode.CannotBuyAllEquipmentItems);
            return Reply.Empty();
        }

        private Reply SynchronizeEquipmentSale(RouteRequest request)
        {
            return Reply.Ok(request.Player.GetEquipmentSaleDto(request.Now));
        }

        private Reply GetOffers(RouteRequest request)
        {
            return Reply.Ok(request.Player.GetOfferProgressDto(request.Now));
        }

        private Reply AcceptOffer(RouteRequest request)
        {
            var player = request.Player;
            var offer = player.GetOfferProgressDto(request.Now).VisibleOffers.FirstOrDefault(item => item.Id == request.Value("id"));
            if (offer == null)
            {
                throw new ApiException(ApiErrorCode.CannotAcceptOffer, "No such visible offer.");
            }

            var price = data.Offers.GetPrice(offer.ConfigurationId);
            if (price.Type == PriceType.RealCurrency || !player.Pay(price))
            {
                throw new ApiException(ApiErrorCode.CannotAcceptOffer, "The offer's price can't be paid here.");
            }

            player.ApplyReward(data.Offers.GetReward(offer.ConfigurationId), request.Now);
            player.Offers.Remove(offer);
            return Reply.Empty();
        }

        /// <summary>
        /// Billing answers unpaid: no store receipt is ever verified, so none is accepted.
        /// </summary>
        private Reply ConfirmPurchase(RouteRequest request)
        {
            throw new ApiException(ApiErrorCode.InvalidPaymentReceipt, "The payment receipt can't be verified.");
        }

        /// <summary>
        /// Buys one item (or all that are left) of an equipment stock slot; each sold item makes the
        /// next one dearer.
        /// </summary>
        private void BuyEquipment(RouteRequest request, bool buyAll, ApiErrorCode errorCode)
        {
            var player = request.Player;
            var name = request.Enum<EquipmentItemName>("name", errorCode);
            var rarity = request.Enum<Rarity>("rarity", errorCode);
            player.RefreshEquipmentSale(request.Now, false);
            var slot = player.EquipmentSale.FirstOrDefault(item => item.EquipmentItemName == name && item.Rarity == rarity && item.SuppliedCount < item.Capacity);
            if (slot == null)
            {
                throw new ApiException(errorCode, "The item is not in stock.");
            }

            int count = buyAll ? slot.Capacity - slot.SuppliedCount : 1;
            if (!player.Pay(PriceType.Cash, data.Shop.GetEquipmentItemPriceCash(rarity, slot.SuppliedCount, count)))
            {
                throw new ApiException(errorCode, "Not enough cash.");
            }

            slot.SuppliedCount += count;
            player.AddItem(new EquipmentItemIdentity(name, rarity, 0), count);
        }
    }
}
