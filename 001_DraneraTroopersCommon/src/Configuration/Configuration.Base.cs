using System;
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration
{
    /// <summary>
    /// Lookups for equipment costs, levels, sets and stat impacts, keyed by item or set name,
    /// rarity and level.
    /// </summary>
    public interface IEquipmentConfigurationBase
    {
        /// <summary>
        /// Takes the item's current level, while the upgrade count below takes the level being
        /// reached.
        /// </summary>
        int GetSalvageItemsCount(int equipmentItemLevel);

        /// <summary>
        /// Keyed by the level being reached, so pass current level plus one.
        /// </summary>
        int GetUpgradeItemsCount(int nextLevel);

        EquipmentItemClass GetItemClass(EquipmentItemName itemName);

        int GetItemRemovePriceCash(Rarity itemRarity);

        int GetItemUpgradePriceCash(Rarity itemRarity, int level);

        int GetItemMaxLevel(Rarity itemRarity);

        EquipmentSetName GetEquipmentSetName(EquipmentItemName itemName);

        /// <summary>
        /// Both set lookups take the same equipped items. Callers choose between this and the
        /// same-rarity variant, and the two may give different sets for the same items.
        /// </summary>
        IEnumerable<EquipmentSetData> GetEquipmentSets(IEnumerable<EquipmentItemIdentity> equippedItems);

        IEnumerable<EquipmentSetData> GetEquipmentSetsSameRarity(IEnumerable<EquipmentItemIdentity> equippedItems);

        IEnumerable<EquipmentItemName> GetEquipmentSetItems(EquipmentSetName equipmentSetName);

        /// <summary>
        /// The item overload takes the item's own level and rarity. The set overload below takes a
        /// set level and rarity.
        /// </summary>
        SoldierStatsImpact GetSoldierStatsImpact(EquipmentItemName itemName, int itemLevel, Rarity itemRarity);

        SoldierStatsImpact GetSoldierStatsImpact(EquipmentSetName setName, int setLevel, Rarity setRarity);

        AttackStatsImpact GetAttackStatsImpact(EquipmentItemName itemName, int itemLevel, Rarity itemRarity);

        AttackStatsImpact GetAttackStatsImpact(EquipmentSetName setName, int setLevel, Rarity setRarity);
    }

    public interface IMedalPartConfigurationBase
    {
        int GetBasicMedalPartsAssembleCount(MedalTier tier);

        int GetAlphaMedalPartsAssembleCount(MedalTier tier);

        int GetSpecialMedalPartsAssembleCount(MedalTier tier);
    }

    public interface IOfferConfigurationBase
    {
        /// <summary>
        /// Gets gold per cash coefficient.
        /// </summary>
        double GoldOfferMultiplier { get; }

        /// <summary>
        /// Reward and price are looked up by the same configuration id.
        /// </summary>
        PlayerReward GetReward(string configurationId);

        Price GetPrice(string configurationId);
    }

    public interface IPlayerConfigurationBase
    {
        /// <summary>
        /// Gets time interval between energy restore.
        /// </summary>
        TimeSpan EnergyUnitRestoreInterval { get; }

        /// <summary>
        /// Level and required experience are lookups in opposite directions. Code that converts one
        /// way and back relies on them agreeing.
        /// </summary>
        int GetLevel(int experience);

        int GetRequiredExperience(int level);

        int GetMaxEnergy(int playerLevel);

        /// <summary>
        /// Keyed by how many renames have happened, so the price can change from one rename to the
        /// next.
        /// </summary>
        int GetRenamePriceGold(int renameNumber);
    }

    public interface IPvEConfigurationBase
    {
        /// <summary>
        /// PvE capacity depends on player level. The PvP lookup with the same name depends on the
        /// arena id instead.
        /// </summary>
        int GetFightingSquadCapacity(int playerLevel);
    }

    /// <summary>
    /// Every arena lookup here is keyed by the arena configuration id string.
    /// </summary>
    public interface IPvPConfigurationBase
    {
        /// <summary>
        /// Gets duration of soldier cooldown timer.
        /// </summary>
        TimeSpan SoldierCooldownDuration { get; }

        int GetMinScoreForRankRewards(string arenaConfigurationId);

        Price GetArenaEnterPrice(string arenaConfigurationId);

        IEnumerable<MissionLocationName> GetAvailableLocations(string arenaConfigurationId);

        int GetMinLevelRequired(string arenaConfigurationId);

        int GetFightingSquadCapacity(string arenaConfigurationId);

        IEnumerable<Rarity> GetAllowedSoldiersRarities(string arenaConfigurationId);

        /// <summary>
        /// Gets reward in scores.
        /// </summary>
        int CalculateScoresReward(string arenaConfigurationId, int winStreak, int aliveSoldiersRating, int opponentSquadRating);

        /// <summary>
        /// Gets reward in glory points.
        /// </summary>
        int CalculateGloryPointsReward(string arenaConfigurationId, IEnumerable<SoldierRank> opponentSoldiersRanks);

        /// <summary>
        /// Gets nearest milestone from provided arena. If current score is greater than max milestone in configuration - returns last milestone.
        /// </summary>
        int GetNearestScoreMilestone(string arenaConfigurationId, int currentScore);

        /// <summary>
        /// Gets reward for reaching milestone. If zero reward - returns null.
        /// </summary>
        PlayerReward GetScoreMilestoneReward(string arenaConfigurationId, int milestoneValue);

        /// <summary>
        /// Gets reward for reaching rank. If zero reward - returns null.
        /// </summary>
        PlayerReward GetRankingReward(string arenaConfigurationId, int currentRank, int totalParticipants);

        /// <summary>
        /// Gets leaderboard size in arena.
        /// </summary>
        int GetLeaderboardSize(string arenaConfigurationId);
    }

    public interface IShopConfigurationBase
    {
        /// <summary>
        /// Gets wait interval for free chest.
        /// </summary>
        TimeSpan FreeChestAvailabilityInterval { get; }

        /// <summary>
        /// Gets duration of free draft card.
        /// </summary>
        TimeSpan FreeDraftCardAvailabilityInterval { get; }

        InAppPurchase GetInAppPurchase(string productId);

        /// <summary>
        /// Cash and gold are converted in both directions through two separate lookups.
        /// </summary>
        int GetCashPriceInGold(int cashAmount);

        int GetGoldPriceInCash(int goldAmount);

        /// <summary>
        /// The price depends on how many items were already sold and how many are bought now, so
        /// callers must pass both.
        /// </summary>
        int GetEquipmentItemPriceCash(Rarity itemRarity, int soldItemsCount, int itemsToBuy);

        Price GetChestPrice(ChestName chestName, ChestTier chestTier);

        int GetConsumableItemPriceGold(ConsumableItemName itemName);

        Price GetDraftCardPrice(DraftCardName cardName, PriceType cardPriceType);
    }

    public interface ISkillConfigurationBase
    {
        IEnumerable<SoldierSkillData> GetMajorSkills(SoldierSignature soldierSignature, SoldierRank soldierRank);

        /// <summary>
        /// Gets signature skill for provided signature.
        /// </summary>
        SoldierSkillData GetSignatureSkill(SoldierSignature soldierSignature);

        /// <summary>
        /// Each entry maps a synergy skill, as the key, to a signature.
        /// </summary>
        IEnumerable<KeyValuePair<SoldierSkillData, SoldierSignature>> GetSynergySkills(SoldierSignature soldierSignature);

        SoldierStatsImpact GetSoldierStatsImpact(SkillName skillName, int skillLevel);

        /// <summary>
        /// Signature-skill overload. The extra parametersLevel is capped by
        /// GetSignatureSkillParametersMaxLevel.
        /// </summary>
        SoldierStatsImpact GetSoldierStatsImpact(SkillName signatureSkillName, int signatureSkillLevel, int parametersLevel);

        AttackStats GetAttackSkillStats(SkillName skillName, int skillLevel);

        AttackStatsImpact GetAttackStatsImpact(SkillName skillName, int skillLevel);

        AttackStatsImpact GetAttackStatsImpact(SkillName signatureSkillName, int signatureSkillLevel, int parametersLevel);

        int GetSignatureSkillParametersUpgradeValue(Rarity soldierRarity);

        int GetSignatureSkillParametersMaxLevel();
    }

    public interface ISoldierConfigurationBase
    {
        int PvPCooldownResetPriceGold { get; }

        /// <summary>
        /// Gets max rank for soldier of provided rarity. No maximum - returns SoldierRank.None.
        /// </summary>
        SoldierRank GetMaxRank(Rarity soldierRarity);

        /// <summary>
        /// Gets soldier level by soldier experience points.
        /// </summary>
        int GetLevel(Rarity soldierRarity, int soldierExperience);

        /// <summary>
        /// Gets min experience points needed to be at provided level.
        /// </summary>
        int GetRequiredExperience(Rarity soldierRarity, int level);

        /// <summary>
        /// Gets max soldier level for provided soldier rank
        /// </summary>
        int GetMaxLevelForRank(Rarity soldierRarity, SoldierRank soldierRank);

        /// <summary>
        /// Converts an overall soldier level into a level within the given rank.
        /// </summary>
        int GetLevelInRank(Rarity soldierRarity, SoldierRank soldierRank, int soldierLevel);

        int GetStatValue(SoldierStat soldierStat, SoldierSignature soldierSignature, SoldierRank soldierRank, int soldierLevel);

        /// <summary>
        /// Both rank-up lookups take the rank being reached, not the current one.
        /// </summary>
        IEnumerable<MedalRequirement> GetRankUpMedalRequirements(Rarity soldierRarity, SoldierRank requiredSoldierRank);

        int GetRankUpPriceCash(Rarity soldierRarity, SoldierRank requiredSoldierRank);
    }

    public interface ITrainingConfigurationBase
    {
        /// <summary>
        /// Gets special training multiplier of badge experience.
        /// </summary>
        double SpecialTrainingBadgeExperienceMultiplier { get; }

        int GetTrainingPriceCash(Rarity badgeRarity);

        int GetTrainingExperienceAmount(Rarity badgeRarity);
    }
}
