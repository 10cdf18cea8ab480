/*
 * Holds the game-wide client configuration: a few scalar settings plus one nested config object or
 * list per game area, such as soldiers, skills, equipment, chests and rewards. The constructor
 * passes ConfigId to ConfigBase and fills every reference-typed property with an empty instance,
 * so a new object can be populated by adding to its lists rather than assigning them. Clone builds
 * a second instance that shares every nested object and list with this one and also carries over
 * the base Version.
 */
using System;
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientGameConfig : ConfigBase
    {
        /// <summary>
        /// Shared by every instance and passed to the ConfigBase constructor as this config's
        /// identifier.
        /// </summary>
        public static readonly string ConfigId = "GameConfig";

        /// <summary>
        /// No nested config or list starts null. EnergyUnitRestoreInterval stays TimeSpan.Zero and
        /// the three int settings stay 0 until they are assigned.
        /// </summary>
        public ClientGameConfig()
            : base(ConfigId)
        {
            this.LinksConfig = new LinksConfig();
            this.SocialConfig = new SocialConfig();
            this.TrainingConfig = new TrainingConfig();
            this.ConsumablesConfig = new ConsumablesConfig();
            this.ShopConfig = new ShopConfig();
            this.BasicPricesConfig = new BasicPricesConfig();
            this.PvPConfig = new PvPConfig();
            this.MedalPartsConfig = new MedalPartsConfig();
            this.TutorialPartsConfig = new List<TutorialPartConfig>();
            this.SoldierRaritiesConfig = new List<SoldierRarityConfig>();
            this.SoldierRanksConfig = new List<SoldierRankConfig>();
            this.SoldierStatsConfig = new List<SoldierStatConfig>();
            this.SoldierLevelsConfig = new List<SoldierLevelConfig>();
            this.SoldierRankRequirementsConfig = new List<SoldierRankRequirementConfig>();
            this.InAppPurchasesConfig = new List<InAppPurchase>();
            this.MajorSkillsConfig = new List<MajorSkillConfig>();
            this.SignatureSkillsConfig = new List<SignatureSkillConfig>();
            this.SynergySkillsConfig = new List<SynergySkillConfig>();
            this.AttackSkillsConfig = new List<AttackSkillConfig>();
            this.EquipmentItemsConfig = new List<EquipmentItemConfig>();
            this.EquipmentItemRaritiesConfig = new List<EquipmentItemRarityConfig>();
            this.EquipmentSetsConfig = new List<EquipmentSetConfig>();
            this.SkillImpactsConfig = new List<SkillImpactConfig>();
            this.SignatureSkillImpactsConfig = new List<SignatureSkillImpactConfig>();
            this.EquipmentItemImpactsConfig = new List<EquipmentItemImpactConfig>();
            this.EquipmentSetImpactsConfig = new List<EquipmentSetImpactConfig>();
            this.EquipmentItemUpgradesConfig = new List<int>();
            this.PlayerLevelsConfig = new List<PlayerLevelConfig>();
            this.ChestsConfig = new List<ChestConfig>();
            this.DuplicateRecruitRewardsConfig = new List<DuplicateRecruitRewardConfig>();
            this.AdRewardsConfig = new List<AdRewardConfig>();
        }

        public TimeSpan EnergyUnitRestoreInterval { get; set; }

        public int SoldierActionPointsPerRound { get; set; }

        public int SignatureSkillParametersMaxLevel { get; set; }

        /// <summary>
        /// Public setters let outside code replace LinksConfig, SocialConfig, TrainingConfig,
        /// ConsumablesConfig, BasicPricesConfig and PvPConfig, even with null; only the constructor
        /// guarantees a non-null start.
        /// </summary>
        public LinksConfig LinksConfig { get; set; }

        public SocialConfig SocialConfig { get; set; }

        public TrainingConfig TrainingConfig { get; set; }

        public ConsumablesConfig ConsumablesConfig { get; set; }

        /// <summary>
        /// Unlike the properties above, ShopConfig and MedalPartsConfig can only be replaced inside
        /// the class, as Clone does; outside code edits the instance the constructor made.
        /// </summary>
        public ShopConfig ShopConfig { get; private set; }

        public BasicPricesConfig BasicPricesConfig { get; set; }

        public PvPConfig PvPConfig { get; set; }

        public MedalPartsConfig MedalPartsConfig { get; private set; }

        /// <summary>
        /// Every list property from here on has a private setter. Outside code fills the list
        /// created in the constructor, while Clone swaps in the source's list.
        /// </summary>
        public IList<TutorialPartConfig> TutorialPartsConfig { get; private set; }

        public IList<SoldierRarityConfig> SoldierRaritiesConfig { get; private set; }

        public IList<SoldierRankConfig> SoldierRanksConfig { get; private set; }

        public IList<SoldierStatConfig> SoldierStatsConfig { get; private set; }

        public IList<SoldierLevelConfig> SoldierLevelsConfig { get; private set; }

        public IList<SoldierRankRequirementConfig> SoldierRankRequirementsConfig { get; private set; }

        public IList<InAppPurchase> InAppPurchasesConfig { get; private set; }

        public IList<MajorSkillConfig> MajorSkillsConfig { get; private set; }

        public IList<SignatureSkillConfig> SignatureSkillsConfig { get; private set; }

        public IList<SynergySkillConfig> SynergySkillsConfig { get; private set; }

        public IList<AttackSkillConfig> AttackSkillsConfig { get; private set; }

        public IList<EquipmentItemConfig> EquipmentItemsConfig { get; private set; }

        public IList<EquipmentItemRarityConfig> EquipmentItemRaritiesConfig { get; private set; }

        public IList<EquipmentSetConfig> EquipmentSetsConfig { get; private set; }

        public IList<SkillImpactConfig> SkillImpactsConfig { get; private set; }

        public IList<SignatureSkillImpactConfig> SignatureSkillImpactsConfig { get; private set; }

        public IList<EquipmentItemImpactConfig> EquipmentItemImpactsConfig { get; private set; }

        public IList<EquipmentSetImpactConfig> EquipmentSetImpactsConfig { get; private set; }

        /// <summary>
        /// Holds bare integers rather than config objects, one per list entry.
        /// </summary>
        public IList<int> EquipmentItemUpgradesConfig { get; private set; }

        public IList<PlayerLevelConfig> PlayerLevelsConfig { get; private set; }

        public IList<ChestConfig> ChestsConfig { get; private set; }

        public IList<DuplicateRecruitRewardConfig> DuplicateRecruitRewardsConfig { get; private set; }

        public IList<AdRewardConfig> AdRewardsConfig { get; private set; }

        /// <summary>
        /// Makes a shallow copy. Each list and nested config is the same object in both instances,
        /// so adding a ChestConfig to clone.ChestsConfig also adds it to the original's
        /// ChestsConfig. The empty lists the constructor allocates for the clone are replaced at
        /// once by the initializer. A property added to this class keeps its constructor default in
        /// clones unless it is also listed in the initializer.
        /// </summary>
        public ClientGameConfig Clone()
        {
            return new ClientGameConfig
            {
                LinksConfig = this.LinksConfig,
                ConsumablesConfig = this.ConsumablesConfig,
                InAppPurchasesConfig = this.InAppPurchasesConfig,
                SocialConfig = this.SocialConfig,
                BasicPricesConfig = this.BasicPricesConfig,
                TutorialPartsConfig = this.TutorialPartsConfig,
                SoldierLevelsConfig = this.SoldierLevelsConfig,
                SoldierRankRequirementsConfig = this.SoldierRankRequirementsConfig,
                SoldierRaritiesConfig = this.SoldierRaritiesConfig,
                SoldierRanksConfig = this.SoldierRanksConfig,
                SoldierStatsConfig = this.SoldierStatsConfig,
                MajorSkillsConfig = this.MajorSkillsConfig,
                SignatureSkillsConfig = this.SignatureSkillsConfig,
                SynergySkillsConfig = this.SynergySkillsConfig,
                AttackSkillsConfig = this.AttackSkillsConfig,
                EquipmentItemsConfig = this.EquipmentItemsConfig,
                EquipmentItemRaritiesConfig = this.EquipmentItemRaritiesConfig,
                EquipmentSetsConfig = this.EquipmentSetsConfig,
                EquipmentItemUpgradesConfig = this.EquipmentItemUpgradesConfig,
                ShopConfig = this.ShopConfig,
                PvPConfig = this.PvPConfig,
                SkillImpactsConfig = this.SkillImpactsConfig,
                SignatureSkillImpactsConfig = this.SignatureSkillImpactsConfig,
                EquipmentItemImpactsConfig = this.EquipmentItemImpactsConfig,
                EquipmentSetImpactsConfig = this.EquipmentSetImpactsConfig,
                TrainingConfig = this.TrainingConfig,
                PlayerLevelsConfig = this.PlayerLevelsConfig,
                ChestsConfig = this.ChestsConfig,
                EnergyUnitRestoreInterval = this.EnergyUnitRestoreInterval,
                SoldierActionPointsPerRound = this.SoldierActionPointsPerRound,
                DuplicateRecruitRewardsConfig = this.DuplicateRecruitRewardsConfig,
                SignatureSkillParametersMaxLevel = this.SignatureSkillParametersMaxLevel,
                MedalPartsConfig = this.MedalPartsConfig,
                AdRewardsConfig = this.AdRewardsConfig,
                Version = this.Version
            };
        }
    }
}
