using System;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the soldier rules: the shared level, rank and stat lookups, plus the
/// experience within a level, rank boundaries, rank-up prices and a soldier's rating.
/// </summary>
public sealed class SoldierConfiguration : SoldierConfigurationBase
{
    public SoldierConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }

    /// <summary>
    /// The client asks with the soldier's experience: the level that it reaches, counted from 0 at
    /// the rank's first level.
    /// </summary>
    public override int GetLevelInRank(Rarity soldierRarity, SoldierRank soldierRank, int experience)
    {
        return GetLevel(soldierRarity, experience) - GetMinLevelForRank(soldierRarity, soldierRank);
    }

    /// <summary>
    /// Experience gained since the start of the level that the total experience reaches.
    /// </summary>
    public int GetExperienceInCurrentLevel(Rarity soldierRarity, int totalExperience)
    {
        var level = GetLevel(soldierRarity, totalExperience);
        return totalExperience - GetRequiredExperience(soldierRarity, level);
    }

    /// <summary>
    /// Experience from the start of the level to the start of the next one; 0 at the top level.
    /// </summary>
    public int GetExperienceBetweenNextLevel(Rarity soldierRarity, int level)
    {
        var maxLevel = GetSoldierLevelsConfig(soldierRarity).Max(item => item.Level);
        if (level >= maxLevel)
        {
            return 0;
        }

        return GetRequiredExperience(soldierRarity, level + 1) - GetRequiredExperience(soldierRarity, level);
    }

    public int GetMinLevelForRank(Rarity soldierRarity, SoldierRank soldierRank)
    {
        return GetSoldierLevelsConfig(soldierRarity, soldierRank).First().Level;
    }

    public Price GetSoldierRankUpPrice(Rarity soldierRarity, SoldierRank requiredSoldierRank)
    {
        return new Price(PriceType.Cash, GetRankUpPriceCash(soldierRarity, requiredSoldierRank));
    }

    /// <summary>
    /// The rating from the soldier's full stats and the attack, critical chance and multiplier of
    /// the weapon skill.
    /// </summary>
    public int GetRating(ISoldierStats stats, SoldierSkill weapon)
    {
        AssertUtils.NotNull(stats, "stats");
        AssertUtils.NotNull(weapon, "weapon");

        var attack = (int)Math.Round(weapon.GetWeaponAttackValue(stats.AttackFull));
        var critChance = weapon.HasAttackStat(AttackStat.CritChance) ? weapon.GetAttackStat(AttackStat.CritChance) : 0;
        var critMultiplier = weapon.HasAttackStat(AttackStat.CritMultiplier) ? weapon.GetAttackStat(AttackStat.CritMultiplier) : 1;

        return Dranera.Troopers.Common.Utils.SoldierUtils.CalculateRating(stats.MaxHealthFull, attack, stats.DefenseFull, stats.SpeedFull, stats.DodgeFull, critChance, critMultiplier);
    }
}
