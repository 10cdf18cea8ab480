/*
 * Turns the skill tables of a ClientGameConfig into per-soldier skill data and stat impacts. The
 * constructor indexes five of the tables into dictionaries once, so most public getters answer by
 * key lookup. Signature skill impacts and rarity settings are instead scanned in the config on
 * each call. Getters for a soldier's own major and signature skills throw when no entry exists.
 * Synergy, impact and attack getters fall back to an empty list or an Empty value. Subclasses can
 * override the virtual getters and reuse the protected lookup helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;
using JetBrains.Annotations;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class SkillConfigurationBase : ISkillConfigurationBase
    {
        /// <summary>
        /// Keyed by signature plus rank. Each list holds that pair's major skill rows in config
        /// order, because GroupBy keeps source order within a group.
        /// </summary>
        private readonly IDictionary<Tuple<SoldierSignature, SoldierRank>, List<MajorSkillConfig>> majorSkillsConfigLookup;
        private readonly IDictionary<SoldierSignature, SignatureSkillConfig> signatureSkillConfigLookup;
        private readonly IDictionary<SoldierSignature, List<SynergySkillConfig>> synergySkillsConfigLookup;
        /// <summary>
        /// Impact and attack tables are keyed by skill name and exact level, so levels 1 and 2 of
        /// one skill are separate entries. A level with no row yields an Empty result, not the
        /// nearest level.
        /// </summary>
        private readonly IDictionary<Tuple<SkillName, int>, SkillImpactConfig> skillImpactConfigLookup;
        private readonly IDictionary<Tuple<SkillName, int>, AttackSkillConfig> attackSkillConfigLookup;
        /// <summary>
        /// Kept for the tables that are not indexed: signature skill impacts, rarity settings and
        /// the parameter maximum level.
        /// </summary>
        private readonly ClientGameConfig clientGameConfig;
        
        protected SkillConfigurationBase([NotNull] ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");
            
            this.clientGameConfig = clientGameConfig;
            // Three builders use ToDictionary, so a duplicate key makes the constructor throw
            // ArgumentException. That covers two signature skill rows for one signature, or two
            // impact or attack rows with the same name and level. The grouped tables accept
            // repeated keys.
            this.majorSkillsConfigLookup = CreateMajorSkillsConfigLookup(clientGameConfig);
            this.signatureSkillConfigLookup = CreateSignatureSkillConfigLookup(clientGameConfig);
            this.synergySkillsConfigLookup = CreateSynergySkillsConfigLookup(clientGameConfig);
            this.skillImpactConfigLookup = CreateSkillImpactConfigLookup(clientGameConfig);
            this.attackSkillConfigLookup = CreateAttackSkillConfigLookup(clientGameConfig);
        }

		/// <summary>
        /// Gets the major skills.
        /// </summary>
        /// <param name="soldierSignature">The soldier signature.</param>
        /// <param name="soldierRank">The soldier rank.</param>
        /// <returns>Major skills configurations.</returns>
        public virtual IEnumerable<SoldierSkillData> GetMajorSkills(SoldierSignature soldierSignature, SoldierRank soldierRank)
        {
            AssertUtils.NotNull(soldierSignature, "soldierSignature");
            
            // GetMajorSkillsConfig throws InvalidOperationException when the signature and rank
            // pair has no rows, so this never returns an empty sequence for an unknown pair.
            // ToList builds a new list of SoldierSkillData for the caller.
            var result = this.GetMajorSkillsConfig(soldierSignature, soldierRank)
                .Select(item => new SoldierSkillData {Name = item.SkillName, Level = item.SkillLevel})
                .ToList();
            return result;
        }

        /// <summary>
        /// Gets the signature skill.
        /// </summary>
        /// <param name="soldierSignature">The soldier signature.</param>
        /// <returns>Signature skill configuration.</returns>
        public virtual SoldierSkillData GetSignatureSkill(SoldierSignature soldierSignature)
        {
            AssertUtils.NotNull(soldierSignature, "soldierSignature");
            
            // A signature without a signature skill row throws InvalidOperationException. Each
            // signature has at most one row, because the lookup was built with ToDictionary.
            var signatureSkill = this.GetSignatureSkillConfig(soldierSignature);
            var result = new SoldierSkillData {Name = signatureSkill.SkillName, Level = signatureSkill.SkillLevel};
            return result;
        }

        /// <summary>
        /// Gets the synergy skills.
        /// </summary>
        /// <param name="soldierSignature">The soldier signature.</param>
        /// <returns>Friendly soldier signature and synergy skill data.</returns>
        public IEnumerable<KeyValuePair<SoldierSkillData, SoldierSignature>> GetSynergySkills(SoldierSignature soldierSignature)
        {
            AssertUtils.NotNull(soldierSignature, "soldierSignature");
            
            // Each synergy row becomes a pair whose key is the skill and whose value is a
            // signature built from the row's friendly rarity, class and specialization. A
            // signature with no synergy rows gives an empty list.
            var result = this.GetSynergySkillsConfig(soldierSignature)
                .Select(item => new KeyValuePair<SoldierSkillData, SoldierSignature>(new SoldierSkillData { Name = item.SkillName, Level = item.SkillLevel }, new SoldierSignature(item.FriendlySoldierRarity, item.FriendlySoldierClass, item.FriendlySoldierSpecialization)))
                .ToList();
            return result;
        }

        /// <summary>
        /// Gets the skill impact.
        /// </summary>
        /// <param name="skillName">The skill name.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <returns>Non major skill impact data.</returns>
        public SoldierStatsImpact GetSoldierStatsImpact(SkillName skillName, int skillLevel)
        {
            // A missing row and a row whose SoldierStatsImpact is null both end in
            // SoldierStatsImpact.Empty, so an unknown name or level is not an error here.
            var result = this.GetSkillImpactConfig(skillName, skillLevel)?.SoldierStatsImpact;
            return result ?? SoldierStatsImpact.Empty;
        }

        /// <summary>
        /// Gets the signature skill level impact data.
        /// </summary>
        /// <param name="signatureSkillName">Name of the signature skill.</param>
        /// <param name="signatureSkillLevel">The signature skill level.</param>
        /// <param name="parametersLevel">The upgrade parameters level.</param>
        /// <returns>Signature skill level and attack stats impact data.</returns>
        public SoldierStatsImpact GetSoldierStatsImpact(SkillName signatureSkillName, int signatureSkillLevel, int parametersLevel)
        {
            // Scans the whole signature impact table on each call, and the first row matching both
            // name and level wins. For example, skill S at level 3 with parametersLevel 2 finds
            // the first S/3 row and asks it for the impact at parameter level 2. If no row
            // matches, the null-conditional stops the chain and Empty is returned.
            var result = clientGameConfig
                             .SignatureSkillImpactsConfig
                             .FirstOrDefault(item => item.SkillName == signatureSkillName && item.SkillLevel == signatureSkillLevel)
                             ?.GetSoldierStatsImpact(parametersLevel);
            return result ?? SoldierStatsImpact.Empty;
        }

        /// <summary>
        /// Gets the attack skill impact.
        /// </summary>
        /// <param name="skillName">The skill name.</param>
        /// <param name="skillLevel">The minor skill level.</param>
        /// <returns>Attack stats.</returns>
        public AttackStats GetAttackSkillStats(SkillName skillName, int skillLevel)
        {
            // Uses the attack lookup, not the impact lookup; a miss on name and level returns
            // AttackStats.Empty.
            var result = this.GetAttackSkillConfig(skillName, skillLevel)?.AttackStats;
            return result ?? AttackStats.Empty;
        }

        /// <summary>
        /// Gets the skill impact.
        /// </summary>
        /// <param name="skillName">The skill name.</param>
        /// <param name="skillLevel">The minor skill level.</param>
        /// <returns>Attack stats impact.</returns>
        public AttackStatsImpact GetAttackStatsImpact(SkillName skillName, int skillLevel)
        {
            // Reads the same row as the two-argument GetSoldierStatsImpact but takes its attack
            // part, with the same Empty fallback.
            var result = this.GetSkillImpactConfig(skillName, skillLevel)?.AttackStatsImpact;
            return result ?? AttackStatsImpact.Empty;
        }

        /// <summary>
        /// Gets the signature skill level impact data.
        /// </summary>
        /// <param name="signatureSkillName">Name of the signature skill.</param>
        /// <param name="signatureSkillLevel">The signature skill level.</param>
        /// <param name="parametersLevel">The upgrade parameters level.</param>
        /// <returns>Signature skill level and attack stats impact data.</returns>
        public AttackStatsImpact GetAttackStatsImpact(SkillName signatureSkillName, int signatureSkillLevel, int parametersLevel)
        {
            // Follows the same first-match and Empty fallback rules as the signature overload of
            // GetSoldierStatsImpact.
            var result = clientGameConfig
                             .SignatureSkillImpactsConfig
                             .FirstOrDefault(item => item.SkillName == signatureSkillName && item.SkillLevel == signatureSkillLevel)
                             ?.GetAttackStatsImpact(parametersLevel);
            return result ?? AttackStatsImpact.Empty;
        }

        /// <summary>
        /// Gets the signature skill parameters upgrade value.
        /// </summary>
        /// <param name="soldierRarity">The soldier rarity.</param>
        /// <returns>Signature skill parameters upgrade value.</returns>
        public virtual int GetSignatureSkillParametersUpgradeValue(Rarity soldierRarity)
        {
            // First throws InvalidOperationException when no rarity row matches, so any Rarity
            // passed here needs a row in SoldierRaritiesConfig.
            var rarityConfig = this.clientGameConfig.SoldierRaritiesConfig.First(config => config.SoldierRarity == soldierRarity);
            return rarityConfig.SignatureSkillParametersUpgradeValue;
        }

        /// <summary>
        /// Gets the signature skill parameters maximum level.
        /// </summary>
        /// <returns>Signature skill parameters maximum level.</returns>
        public int GetSignatureSkillParametersMaxLevel()
        {
            return this.clientGameConfig.SignatureSkillParametersMaxLevel;
        }

        /// <summary>
        /// Tuple equality compares its parts with Equals, and the stored keys are fresh
        /// SoldierSignature instances built from config fields. A caller's signature therefore
        /// matches only through SoldierSignature's own Equals and GetHashCode. The list returned is
        /// the one held in the lookup, so changing it changes later results.
        /// </summary>
        protected IList<MajorSkillConfig> GetMajorSkillsConfig(SoldierSignature soldierSignature, SoldierRank soldierRank)
        {
            var key = new Tuple<SoldierSignature, SoldierRank>(soldierSignature, soldierRank);
            this.majorSkillsConfigLookup.TryGetValue(key, out var result);
            if (result != null) return result;
            
            // An absent pair is treated as a configuration error rather than an empty set.
            throw new InvalidOperationException();
        }

        protected SignatureSkillConfig GetSignatureSkillConfig(SoldierSignature soldierSignature)
        {
            this.signatureSkillConfigLookup.TryGetValue(soldierSignature, out var result);
            if (result != null) return result;
            
            throw new InvalidOperationException();
        }

        protected IList<SynergySkillConfig> GetSynergySkillsConfig(SoldierSignature soldierSignature)
        {
            this.synergySkillsConfigLookup.TryGetValue(soldierSignature, out var result);
            // On a hit the stored list itself is returned, not a copy. On a miss a new empty list
            // is returned each time.
            return result ?? new List<SynergySkillConfig>();
        }

        protected SkillImpactConfig GetSkillImpactConfig(SkillName skillName, int skillLevel)
        {
            var key = new Tuple<SkillName, int>(skillName, skillLevel);
            this.skillImpactConfigLookup.TryGetValue(key, out var result);
            // Returns null on a miss, and the public getters turn that into an Empty value.
            return result;
        }

        protected AttackSkillConfig GetAttackSkillConfig(SkillName skillName, int skillLevel)
        {
            var key = new Tuple<SkillName, int>(skillName, skillLevel);
            this.attackSkillConfigLookup.TryGetValue(key, out var result);
            return result;
        }

        private static IDictionary<Tuple<SoldierSignature, SoldierRank>, List<MajorSkillConfig>> CreateMajorSkillsConfigLookup(ClientGameConfig clientGameConfig)
        {
            // Pairs each row with its composite key, groups rows with equal keys, and stores each
            // group as a list. For example, two rows with the same rarity, class, specialization
            // and rank end up in one two-item list.
            var result = clientGameConfig.MajorSkillsConfig
                .Select(item => new
                    {
                        Key = new Tuple<SoldierSignature, SoldierRank>(new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization), item.SoldierRank),
                        Config = item
                    })
                .GroupBy(item => item.Key)
                .ToDictionary(item => item.Key, item => item.Select(group => group.Config).ToList());
            return result;
        }

        private static IDictionary<SoldierSignature, SignatureSkillConfig> CreateSignatureSkillConfigLookup(ClientGameConfig clientGameConfig)
        {
            // With only a key selector, ToDictionary stores the config row itself as the value and
            // throws if two rows give the same signature.
            var result = clientGameConfig.SignatureSkillsConfig
                .ToDictionary(item => new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization));
            return result;
        }

        private static IDictionary<SoldierSignature, List<SynergySkillConfig>> CreateSynergySkillsConfigLookup(ClientGameConfig clientGameConfig)
        {
            // Groups the same way as the major skill lookup, but without rank in the key, so all
            // synergy rows of one signature share a list.
            var result = clientGameConfig.SynergySkillsConfig
                .Select(item => new
                    {
                        Key = new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization), 
                        Config = item
                    })
                .GroupBy(item => item.Key)
                .ToDictionary(item => item.Key, item => item.Select(group => group.Config).ToList());
            return result;
        }

        private static IDictionary<Tuple<SkillName, int>, SkillImpactConfig> CreateSkillImpactConfigLookup(ClientGameConfig clientGameConfig)
        {
            // The key is skill name plus level, and a repeated pair throws while building.
            var result = clientGameConfig.SkillImpactsConfig
                .ToDictionary(item => new Tuple<SkillName, int>(item.SkillName, item.SkillLevel));
            return result;
        }

		private static IDictionary<Tuple<SkillName, int>, AttackSkillConfig> CreateAttackSkillConfigLookup(ClientGameConfig clientGameConfig)
		{
			// Built like the impact lookup, with the same duplicate rule, over the attack skill
			// table.
			var result = clientGameConfig.AttackSkillsConfig
				.ToDictionary(item => new Tuple<SkillName, int>(item.SkillName, item.SkillLevel));
			return result;
		}
    }
}
