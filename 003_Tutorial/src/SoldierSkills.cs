using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

/// <summary>
/// Contains functionality for work with soldier skills and its bonus.
/// </summary>
public abstract class SoldierSkills : ISoldierSkills, ISoldierStatsBonusProvider, ISoldierAttackStatsBonusProvider
{
    private readonly SkillsConfiguration cfg;
    private readonly ISoldierPassport soldierPassport;
    private readonly ISoldierProgress soldierProgress;
    private IList<SynergySkillInfo> synergyInfo;

    /// <summary>
    /// Occurs when stats bonus was changed.
    /// </summary>
    public event Action StatsBonusChanged;

    /// <summary>
    /// Gets a soldier weapon.
    /// </summary>
    public abstract SoldierSkill Weapon { get; }

    /// <summary>
    /// Gets a soldier signature skill.
    /// </summary>
    public abstract SoldierSkill SignatureSkill { get; }

    /// <summary>
    /// Gets a value indicating whether signature skill is unlocked.
    /// </summary>
    public abstract bool IsSignatureSkillUnlocked { get; }

    /// <summary>
    /// Gets a collection of soldier secondary skills.
    /// </summary>
    public abstract IList<SoldierSkill> SecondarySkills { get; }

    /// <summary>
    /// Gets a number of soldier secondary skills.
    /// </summary>
    public abstract int SecondarySkillsMaxCount { get; }

    /// <summary>
    /// Gets a collection of next soldier skills.
    /// </summary>
    public abstract IList<SoldierSkill> UpcomingSecondarySkills { get; }

    /// <summary>
    /// Gets a collection of soldier synergy skills.
    /// </summary>
    public IEnumerable<SynergySkillInfo> SynergyInfo { get { return synergyInfo; } }

    protected SoldierSkills(ISoldierPassport soldierPassport, ISoldierProgress soldierProgress)
    {
        this.soldierPassport = soldierPassport;
        this.soldierProgress = soldierProgress;
        this.cfg = this.GetSkillsConfiguration();
        // Until UpdateSynergySkillsState is called, synergies are computed against an empty squad.
        this.synergyInfo = cfg.GetSynergySkills(soldierPassport, new EmptyFightingSquad());
    }

    /// <summary>
    /// Identifies whether a skill with a specified name is currently active.
    /// </summary>
    /// <param name="skillName">Skill name</param>
    /// <returns>true if a skill with a specified name is currently active; otherwise false</returns>
    public bool HasActiveMajorSkill(SkillName skillName)
    {
        // Only the weapon and secondary skills count; the signature skill is never checked here.
        if (Weapon.Name == skillName)
        {
            return true;
        }

        foreach (SoldierSkill skill in SecondarySkills)
        {
            if (skill.Name == skillName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tries to get the rank skill upgrade.
    /// </summary>
    /// <param name="skillName">Skill name.</param>
    /// <param name="upgradeRank">Rank the skill upgrade.</param>
    /// <returns>True if upgrade was found; otherwise false.</returns>
    public bool TryGetNextSkillUpgradeSoldierRank(SkillName skillName, out SoldierRank upgradeRank)
    {
        // Returns the first rank above the current one, which assumes the sequence is ordered by
        // rank.
        IList<SoldierRank> progressRanks = cfg.GetSkillProgressRanksSequence(soldierPassport.Signature, skillName);

        foreach (SoldierRank rank in progressRanks)
        {
            if (soldierProgress.Rank < rank)
            {
                upgradeRank = rank;
                return true;
            }
        }

        // When there is no later rank, the current rank is returned along with false.
        upgradeRank = soldierProgress.Rank;
        return false;
    }

    /// <summary>
    /// Gets the rank the skill is unlocked.
    /// </summary>
    /// <param name="skillName">Skill name.</param>
    /// <returns>Unlock rank.</returns>
    public SoldierRank GetSkillUnlockSoldierRank(SkillName skillName)
    {
        return cfg.GetSoldierSkillUnlockRank(soldierPassport.Signature, skillName);
    }

    #region Stats bonus related methods

    /// <summary>
    /// Returns a value indicating how many soldier stats will be increased by this soldier skills.
    /// </summary>
    /// <returns>Soldier stats increase.</returns>
    public SoldierStatsImpact GetSoldierStatsBonus()
    {
        return CalculateSoldierStatsBonus();
    }

    /// <summary>
    /// Returns a value indicating how many attack stats will be increased by this soldier skills.
    /// </summary>
    /// <returns>Soldier attack stats increase.</returns>
    public AttackStatsImpact GetAttackStatsBonus()
    {
        return CalculateAttackStatsBonus();
    }

    #endregion

    /// <summary>
    /// Calculates stats bonuses for synergy skills.
    /// </summary>
    /// <param name="squad">A player squad.</param>
    public void UpdateSynergySkillsState(IFightingSquad squad)
    {
        // Null is rejected up front; use an EmptyFightingSquad to clear synergies.
        AssertUtils.NotNull(squad, "squad");
        synergyInfo = cfg.GetSynergySkills(soldierPassport, squad);
        this.OnStatsBonusChanged();
    }

    private SoldierStatsImpact CalculateSoldierStatsBonus()
    {
        SoldierStatsImpact weaponBonus = Weapon.SoldierStatsBonus;
        // A locked signature skill adds no bonus even though the SignatureSkill getter still
        // builds one.
        var signatureBonus = IsSignatureSkillUnlocked ? SignatureSkill.SoldierStatsBonus : SoldierStatsImpact.Empty;
        SoldierStatsImpact secondarySkillsBonus = GetSecondarySkillsSoldierStatsBonus();
        SoldierStatsImpact synergySkillsBonus = synergyInfo.Where(item => item.IsSkillActive).Sum(item => item.Skill.SoldierStatsBonus);
        return SoldierStatsImpact.Sum(weaponBonus, signatureBonus, secondarySkillsBonus, synergySkillsBonus);
    }

    private AttackStatsImpact CalculateAttackStatsBonus()
    {
        AttackStatsImpact weaponBonus = Weapon.AttackStatsBonus;
        var signatureBonus = IsSignatureSkillUnlocked ? SignatureSkill.AttackStatsBonus : AttackStatsImpact.Empty;
        AttackStatsImpact secondarySkillsBonus = GetSecondarySkillsAttackStatsBonus();
        AttackStatsImpact synergySkillsBonus = synergyInfo.Where(item => item.IsSkillActive).Sum(item => item.Skill.AttackStatsBonus);
        return AttackStatsImpact.Sum(weaponBonus, signatureBonus, secondarySkillsBonus, synergySkillsBonus);
    }

    private SoldierStatsImpact GetSecondarySkillsSoldierStatsBonus()
    {
        return SecondarySkills.Sum(item => item.SoldierStatsBonus);
    }

    private AttackStatsImpact GetSecondarySkillsAttackStatsBonus()
    {
        return SecondarySkills.Sum(item => item.AttackStatsBonus);
    }

    private SkillsConfiguration GetSkillsConfiguration()
    {
        var config = new GameConfigProvider();
        return config.SkillsConfiguration;
    }

    protected void OnStatsBonusChanged()
    {
        Action handler = StatsBonusChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
