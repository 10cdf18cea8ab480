// Stand-in for the game's server: recruiting, soldiers, equipment, chests and salvage routes.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// The army and inventory: draft cards recruit soldiers (a duplicate unlocks or upgrades the
    /// signature skill and pays the duplicate reward), badges train, medals and cash rank up,
    /// equipment is set, removed, upgraded and salvaged, chests open into rewards.
    /// </summary>
    internal sealed class ArmyRoutes
    {
        private readonly GameData data;

        public ArmyRoutes(GameServerHost host)
        {
            data = host.Data;
            host.AddRoute("POST", "/api/army/recruit/{draftCard}", RecruitSoldier);
            host.AddRoute("POST", "/api/army/recruitall", RecruitAll);
            host.AddRoute("POST", "/api/soldiers/{id}/train", Train);
            host.AddRoute("POST", "/api/soldiers/{id}/uprank", UpRank);
            host.AddRoute("POST", "/api/soldiers/{id}/pvpcooldown/reset", ResetPvPCooldown);
            host.AddRoute("POST", "/api/soldiers/{id}/equipment/set", SetEquipment);
            host.AddRoute("POST", "/api/soldiers/{id}/equipment/{class}/remove", RemoveEquipment);
            host.AddRoute("POST", "/api/soldiers/{id}/equipment/{class}/upgrade", UpgradeEquipment);
            host.AddRoute("PUT", "/api/soldiers/{id}/fighterstatus/{isFighter}", ChangeFighterStatus);
            host.AddRoute("POST", "/api/soldiers/{id}/healing/complete", CheckSoldier);
            host.AddRoute("POST", "/api/soldiers/{id}/healing/synchronize", CheckSoldier);
            host.AddRoute("POST", "/api/players/chest/open/{name}/{tier}", OpenChest);
            host.AddRoute("POST", "/api/players/chest/openall", OpenAllChests);
            host.AddRoute("POST", "/api/players/equipment/salvage", Salvage);
        }

        private Reply RecruitSoldier(RouteRequest request)
        {
            var card = request.Enum<DraftCardName>("draftCard", ApiErrorCode.CannotRecruitSoldier);
            if (!request.Player.TakeItems(new DraftCardIdentity(card), 1))
            {
                throw new ApiException(ApiErrorCode.CannotRecruitSoldier, "No draft card " + card);
            }

            var soldier = Recruit(request.Player, card, request.Now);
            return Reply.Ok(ToResult(soldier, 1));
        }

        private Reply RecruitAll(RouteRequest request)
        {
            var player = request.Player;
            var cards = player.Inventory.Where(item => item.ItemIdentity is DraftCardIdentity).ToList();
            if (cards.Count == 0)
            {
                throw new ApiException(ApiErrorCode.CannotRecruitAllSoldiers, "No draft cards.");
            }

            var recruited = new List<PlayerState.SoldierState>();
            foreach (var stack in cards)
            {
                player.TakeItems(stack.ItemIdentity, stack.ItemsCount);
                for (int i = 0; i < stack.ItemsCount; i++)
                {
                    recruited.Add(Recruit(player, ((DraftCardIdentity)stack.ItemIdentity).Name, request.Now));
                }
            }

            var results = recruited.GroupBy(item => item.Id).Select(group => ToResult(group.First(), group.Count())).ToList();
            return Reply.Ok<IEnumerable<SoldierRecruitmentResultDTO>>(results);
        }

        /// <summary>
        /// Trains with the badges in the body: each badge adds its experience (more for a special
        /// badge of the soldier's class) and costs its cash; the level stays inside the rank.
        /// </summary>
        private Reply Train(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotTrainSoldier), ApiErrorCode.CannotTrainSoldier);
            var badges = request.Body<List<InventoryItemIdentityStack>>(ApiErrorCode.CannotTrainSoldier);
            if (badges.Count == 0 || badges.Any(item => !(item.ItemIdentity is TrainingBadgeIdentity) || item.ItemsCount <= 0 || player.CountItems(item.ItemIdentity) < item.ItemsCount))
            {
                throw new ApiException(ApiErrorCode.CannotTrainSoldier, "The badges are not in the inventory.");
            }

            int experience = 0;
            int price = 0;
            foreach (var stack in badges)
            {
                var badge = (TrainingBadgeIdentity)stack.ItemIdentity;
                double badgeExperience = data.Training.GetTrainingExperienceAmount(badge.BadgeRarity);
                var special = badge as SpecialTrainingBadgeIdentity;
                if (special != null && special.SoldierClass == soldier.Signature.Class)
                {
                    badgeExperience *= data.Training.SpecialTrainingBadgeExperienceMultiplier;
                }

                experience += (int)Math.Round(badgeExperience) * stack.ItemsCount;
                price += data.Training.GetTrainingPriceCash(badge.BadgeRarity) * stack.ItemsCount;
            }

            var rarity = soldier.Signature.Rarity;
            int maxExperience = data.Soldiers.GetRequiredExperience(rarity, data.Soldiers.GetMaxLevelForRank(rarity, soldier.Rank));
            if (soldier.Experience >= maxExperience)
            {
                throw new ApiException(ApiErrorCode.CannotTrainSoldier, "The soldier has the last level of the rank.");
            }

            if (!player.Pay(PriceType.Cash, price))
            {
                throw new ApiException(ApiErrorCode.CannotTrainSoldier, "Not enough cash.");
            }

            foreach (var stack in badges)
            {
                player.TakeItems(stack.ItemIdentity, stack.ItemsCount);
            }

            soldier.Experience = Math.Min(maxExperience, soldier.Experience + experience);
            return Reply.Empty();
        }

        /// <summary>
        /// The next rank needs the last level of the current one, the rank's medals and its cash.
        /// </summary>
        private Reply UpRank(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotUpSoldierRank), ApiErrorCode.CannotUpSoldierRank);
            var rarity = soldier.Signature.Rarity;
            if (soldier.Rank >= data.Soldiers.GetMaxRank(rarity))
            {
                throw new ApiException(ApiErrorCode.CannotUpSoldierRank, "The soldier has the highest rank.");
            }

            if (data.Soldiers.GetLevel(rarity, soldier.Experience) < data.Soldiers.GetMaxLevelForRank(rarity, soldier.Rank))
            {
                throw new ApiException(ApiErrorCode.CannotUpSoldierRank, "The soldier has not reached the last level of the rank.");
            }

            var nextRank = soldier.Rank + 1;
            var medals = data.Soldiers.GetRankUpMedalRequirements(rarity, nextRank)
                .Where(item => item.Count > 0)
                .Select(item => new { Identity = CreateMedal(item, soldier.Signature.Class), item.Count })
                .ToList();
            int price = data.Soldiers.GetRankUpPriceCash(rarity, nextRank);
            if (medals.Any(item => player.CountItems(item.Identity) < item.Count) || !player.CanPay(new Price(PriceType.Cash, price)))
            {
                throw new ApiException(ApiErrorCode.CannotUpSoldierRank, "Not enough medals or cash.");
            }

            player.Pay(PriceType.Cash, price);
            foreach (var medal in medals)
            {
                player.TakeItems(medal.Identity, medal.Count);
            }

            soldier.Rank = nextRank;
            return Reply.Empty();
        }

        private Reply ResetPvPCooldown(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotResetSoldierPvPCooldown), ApiErrorCode.CannotResetSoldierPvPCooldown);
            if (!soldier.IsOnPvPCooldown(request.Now))
            {
                throw new ApiException(ApiErrorCode.CannotResetSoldierPvPCooldown, "The soldier is not on cooldown.");
            }

            if (!player.Pay(PriceType.Gold, data.Soldiers.PvPCooldownResetPriceGold))
            {
                throw new ApiException(ApiErrorCode.CannotResetSoldierPvPCooldown, "Not enough gold.");
            }

            soldier.PvPCooldownStart = null;
            return Reply.Empty();
        }

        private Reply SetEquipment(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotSetSoldierEquipment), ApiErrorCode.CannotSetSoldierEquipment);
            var item = request.Body<IInventoryItemIdentity>(ApiErrorCode.CannotSetSoldierEquipment) as EquipmentItemIdentity;
            if (item == null || data.GameConfig.EquipmentItemsConfig.All(config => config.ItemName != item.ItemName))
            {
                throw new ApiException(ApiErrorCode.CannotSetSoldierEquipment, "Not an equipment item.");
            }

            var itemClass = data.Equipment.GetItemClass(item.ItemName);
            if (soldier.Equipped.ContainsKey(itemClass) || !player.TakeItems(item, 1))
            {
                throw new ApiException(ApiErrorCode.CannotSetSoldierEquipment, "The slot is taken or the item is not in the inventory.");
            }

            soldier.Equipped[itemClass] = item;
            return Reply.Empty();
        }

        private Reply RemoveEquipment(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotRemoveSoldierEquipment), ApiErrorCode.CannotRemoveSoldierEquipment);
            var itemClass = request.Enum<EquipmentItemClass>("class", ApiErrorCode.CannotRemoveSoldierEquipment);
            EquipmentItemIdentity item;
            if (!soldier.Equipped.TryGetValue(itemClass, out item))
            {
                throw new ApiException(ApiErrorCode.CannotRemoveSoldierEquipment, "The slot is empty.");
            }

            if (!player.Pay(PriceType.Cash, data.Equipment.GetItemRemovePriceCash(item.ItemRarity)))
            {
                throw new ApiException(ApiErrorCode.CannotRemoveSoldierEquipment, "Not enough cash.");
            }

            soldier.Equipped.Remove(itemClass);
            player.AddItem(item, 1);
            return Reply.Empty();
        }

        /// <summary>
        /// The next level costs level-0 copies of the item and the level's cash.
        /// </summary>
        private Reply UpgradeEquipment(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotUpgradeSoldierEquipment), ApiErrorCode.CannotUpgradeSoldierEquipment);
            var itemClass = request.Enum<EquipmentItemClass>("class", ApiErrorCode.CannotUpgradeSoldierEquipment);
            EquipmentItemIdentity item;
            if (!soldier.Equipped.TryGetValue(itemClass, out item) || item.ItemLevel >= data.Equipment.GetItemMaxLevel(item.ItemRarity))
            {
                throw new ApiException(ApiErrorCode.CannotUpgradeSoldierEquipment, "Nothing to upgrade in the slot.");
            }

            int nextLevel = item.ItemLevel + 1;
            var part = new EquipmentItemIdentity(item.ItemName, item.ItemRarity, 0);
            int parts = data.Equipment.GetUpgradeItemsCount(nextLevel);
            int price = data.Equipment.GetItemUpgradePriceCash(item.ItemRarity, nextLevel);
            if (player.CountItems(part) < parts || !player.CanPay(new Price(PriceType.Cash, price)))
            {
                throw new ApiException(ApiErrorCode.CannotUpgradeSoldierEquipment, "Not enough items or cash.");
            }

            player.TakeItems(part, parts);
            player.Pay(PriceType.Cash, price);
            soldier.Equipped[itemClass] = new EquipmentItemIdentity(item.ItemName, item.ItemRarity, nextLevel);
            return Reply.Empty();
        }

        /// <summary>
        /// A fighter stands in the PvE squad (in its first free slot); a reserve soldier does not.
        /// </summary>
        private Reply ChangeFighterStatus(RouteRequest request)
        {
            var player = request.Player;
            var soldier = player.GetSoldier(request.Int("id", ApiErrorCode.CannotUpdatePvEFightingSquad), ApiErrorCode.CannotUpdatePvEFightingSquad);
            bool isFighter;
            if (!bool.TryParse(request.Value("isFighter"), out isFighter))
            {
                throw new ApiException(ApiErrorCode.CannotUpdatePvEFightingSquad, "Not a boolean: " + request.Value("isFighter"));
            }

            var slot = player.PvESquad.Where(item => item.Value == soldier.Id).Select(item => (int?)item.Key).FirstOrDefault();
            if (!isFighter && slot.HasValue)
            {
                player.PvESquad.Remove(slot.Value);
            }
            else if (isFighter && !slot.HasValue)
            {
                int capacity = data.PvE.GetFightingSquadCapacity(player.Level);
                var free = Enumerable.Range(0, capacity).Where(index => !player.PvESquad.ContainsKey(index)).Select(index => (int?)index).FirstOrDefault();
                if (!free.HasValue)
                {
                    throw new ApiException(ApiErrorCode.CannotUpdatePvEFightingSquad, "The squad is full.");
                }

                player.PvESquad[free.Value] = soldier.Id;
            }

            return Reply.Empty();
        }

        /// <summary>
        /// Soldiers outside a mission keep no wounds here, so healing only checks the soldier.
        /// </summary>
        private Reply CheckSoldier(RouteRequest request)
        {
            request.Player.GetSoldier(request.Int("id", ApiErrorCode.InternalServerError), ApiErrorCode.InternalServerError);
            return Reply.Empty();
        }

        private Reply OpenChest(RouteRequest request)
        {
            var name = request.Enum<ChestName>("name", ApiErrorCode.CannotOpenChest);
            var tier = request.Enum<ChestTier>("tier", ApiErrorCode.CannotOpenChest);
            var chest = new ChestIdentity(name, tier);
            if (!request.Player.TakeItems(chest, 1))
            {
                throw new ApiException(ApiErrorCode.CannotOpenChest, "No such chest in the inventory.");
            }

            var reward = RollChest(request.Player, chest);
            request.Player.ApplyReward(reward, request.Now);
            return Reply.Ok(reward);
        }

        private Reply OpenAllChests(RouteRequest request)
        {
            var player = request.Player;
            var chests = player.Inventory.Where(item => item.ItemIdentity is ChestIdentity).ToList();
            if (chests.Count == 0)
            {
                throw new ApiException(ApiErrorCode.CannotOpenAllChests, "No chests in the inventory.");
            }

            var total = new PlayerReward();
            foreach (var stack in chests)
            {
                player.TakeItems(stack.ItemIdentity, stack.ItemsCount);
                for (int i = 0; i < stack.ItemsCount; i++)
                {
                    total.Add(RollChest(player, (ChestIdentity)stack.ItemIdentity));
                }
            }

            player.ApplyReward(total, request.Now);
            return Reply.Ok(total);
        }

        /// <summary>
        /// Salvaging an item of level L gives the configured number of its level-0 copies.
        /// </summary>
        private Reply Salvage(RouteRequest request)
        {
            var player = request.Player;
            var item = request.Body<IInventoryItemIdentity>(ApiErrorCode.CannotSalvageEquipment) as EquipmentItemIdentity;
            if (item == null || !player.TakeItems(item, 1))
            {
                throw new ApiException(ApiErrorCode.CannotSalvageEquipment, "The item is not in the inventory.");
            }

            int count = item.ItemLevel < data.GameConfig.EquipmentItemUpgradesConfig.Count ? data.Equipment.GetSalvageItemsCount(item.ItemLevel) : 0;
            player.AddItem(new EquipmentItemIdentity(item.ItemName, item.ItemRarity, 0), count);
            return Reply.Empty();
        }

        /// <summary>
        /// Draws a recruit of the card's presentation (Guaranteed 10, Increased 4, Rare 1 by weight);
        /// a class or specialization left open is drawn from the configured soldiers.
        /// </summary>
        private PlayerState.SoldierState Recruit(PlayerState player, DraftCardName card, DateTime now)
        {
            var presentation = data.PresentationConfig.DraftCardsConfig.FirstOrDefault(item => item.Name == card);
            if (presentation == null || presentation.DraftCardRecruitsConfig.Count == 0)
            {
                throw new ApiException(ApiErrorCode.CannotRecruitSoldier, "The draft card " + card + " recruits nobody.");
            }

            var weights = presentation.DraftCardRecruitsConfig.Select(item => item.SoldierRollChance == SoldierRollChance.Guaranteed ? 10 : item.SoldierRollChance == SoldierRollChance.Increased ? 4 : 1).ToList();
            int roll = player.Random.Next(weights.Sum());
            int index = 0;
            while (roll >= weights[index])
            {
                roll -= weights[index];
                index++;
            }

            var recruit = presentation.DraftCardRecruitsConfig[index];
            var candidates = data.GameConfig.SoldierStatsConfig
                .Where(item => item.SoldierRarity == recruit.SoldierRarity
                    && (!recruit.SoldierClass.HasValue || item.SoldierClass == recruit.SoldierClass.Value)
                    && (!recruit.SoldierSpecialization.HasValue || item.SoldierSpecialization == recruit.SoldierSpecialization.Value))
                .Select(item => new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization))
                .Distinct()
                .ToList();
            if (candidates.Count == 0)
            {
                throw new ApiException(ApiErrorCode.CannotRecruitSoldier, "No configured soldier fits the draft card " + card);
            }

            var signature = candidates[player.Random.Next(candidates.Count)];
            var soldier = player.Soldiers.FirstOrDefault(item => item.Signature == signature);
            if (soldier == null)
            {
                return player.AddSoldier(signature);
            }

            // A duplicate: the first unlocks the signature skill, the next ones upgrade it.
            soldier.SignatureSkillParametersLevel = soldier.SignatureSkillParametersLevel.HasValue
                ? Math.Min(data.Skills.GetSignatureSkillParametersMaxLevel(), soldier.SignatureSkillParametersLevel.Value + data.Skills.GetSignatureSkillParametersUpgradeValue(signature.Rarity))
                : 0;
            player.ApplyReward(data.Army.GetDuplicateRecruitReward(signature.Rarity, signature.Class), now);
            return soldier;
        }

        /// <summary>
        /// The chest's cash and gold in their ranges, and for each equipment drop that comes up,
        /// its total of level-0 items spread over its number of distinct items.
        /// </summary>
        private PlayerReward RollChest(PlayerState player, ChestIdentity chest)
        {
            var config = data.GameConfig.ChestsConfig.FirstOrDefault(item => item.ChestName == chest.ChestName && item.ChestTier == chest.ChestTier);
            if (config == null)
            {
                throw new ApiException(ApiErrorCode.CannotOpenChest, "The chest " + chest.ChestName + "/" + chest.ChestTier + " is not configured.");
            }

            var random = player.Random;
            var reward = new PlayerReward(random.Next(config.CashMin, config.CashMax + 1), random.Next(config.GoldMin, config.GoldMax + 1));
            var items = data.GameConfig.EquipmentItemsConfig.Select(item => item.ItemName).ToList();
            foreach (var drop in config.EquipmentDropItemsConfig)
            {
                if (random.NextDouble() >= drop.DropChance || items.Count == 0)
                {
                    continue;
                }

                var chosen = items.OrderBy(item => random.Next()).Take(Math.Max(1, drop.UniqueItemsCount)).ToList();
                for (int i = 0; i < drop.TotalItemsCount; i++)
                {
                    var identity = new EquipmentItemIdentity(chosen[i % chosen.Count], drop.EquipmentRarity, 0);
                    reward.AddInventoryItem(new InventoryItemIdentityStack(identity, 1));
                }
            }

            return reward;
        }

        private static SoldierRecruitmentResultDTO ToResult(PlayerState.SoldierState soldier, int count)
        {
            return new SoldierRecruitmentResultDTO
            {
                Id = soldier.Id,
                Rarity = soldier.Signature.Rarity,
                Class = soldier.Signature.Class,
                Specialization = soldier.Signature.Specialization,
                Count = count,
            };
        }

        private static IInventoryItemIdentity CreateMedal(MedalRequirement requirement, SoldierClass soldierClass)
        {
            switch (requirement.MedalName)
            {
                case MedalName.Alpha:
                    return new AlphaMedalIdentity(requirement.MedalTier);
                case MedalName.Special:
                    return new SpecialMedalIdentity(requirement.MedalTier, soldierClass);
                default:
                    return new BasicMedalIdentity(requirement.MedalTier);
            }
        }
    }
}
