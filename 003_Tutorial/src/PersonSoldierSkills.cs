using Dranera.Troopers.Common;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Contains functionality for work with return soldier skills.
/// </summary>
public class PersonSoldierSkills : SoldierSkills
{
    private readonly SkillsConfiguration cfg;
    private readonly ISoldierPassport soldierPassport;
    private readonly PersonSoldierProgress soldierProgress;
    private int signatureSkillParametersLevel;

    /// <summary>
    /// Initializes new instance of PersonSoldierSkills.
    /// </summary>
    /// <param name="soldierPassport">Soldier passport</param>
    /// <param name="soldierProgress">Person soldier progress</param>
    public PersonSoldierSkills(ISoldierPassport soldierPassport, PersonSoldierProgress soldierProgress,
        SoldierSkillsData skillsData)
        : base(soldierPassport, soldierProgress)
    {
        this.soldierPassport = soldierPassport;
        this.soldierProgress = soldierProgress;
        this.cfg = this.GetSkillsConfiguration();
        // Runs after cfg is set; signature level comes from the data, or the locked level when
        // missing.
        this.Update(skillsData);
    }

    #region SoldierSkills overrrides

    /// <summary>
    /// Gets a soldier weapon.
    /// </summary>
    public override SoldierSkill Weapon
    {
        get { return cfg.GetWeapon(soldierPassport.Signature, soldierProgress.Rank); }
    }

    /// <summary>
    /// Gets a soldier signature skill.
    /// </summary>
    public override SoldierSkill SignatureSkill
    {
        get { return CreateSignatureSkill(signatureSkillParametersLevel); }
    }

    /// <summary>
    /// Gets a value indicating whether signature skill is unlocked.
    /// </summary>
    public override bool IsSignatureSkillUnlocked
    {
        get { return signatureSkillParametersLevel > Constants.LockedSignatureSkillParametersLevel; }
    }

    /// <summary>
    /// Gets a soldier secondary skills.
    /// </summary>
    public override IList<SoldierSkill> SecondarySkills
    {
        get { return GetSecondarySkillsAtRank(soldierProgress.Rank).ToArray(); }
    }

    /// <summary>
    /// Gets a max count of soldier secondary skills.
    /// </summary>
    public override int SecondarySkillsMaxCount
    {
        get { return cfg.GetSecondarySkillsMaxCount(soldierPassport.Signature); }
    }

    /// <summary>
    /// Gets a collection of next soldier skills.
    /// </summary>
    public override IList<SoldierSkill> UpcomingSecondarySkills
    {
        get
        {
            IEnumerable<SoldierSkill> skillsAtSoldierRank = GetSecondarySkillsAtRank(soldierProgress.Rank);
            SoldierRank maxRank = soldierProgress.MaxRank;
            IEnumerable<SoldierSkill> skillsAtMaxRank = GetSecondarySkillsAtRank(maxRank);
            // Skills compared by name. The comparer hashes by the object, so skills with the same
            // name but different hashes may not match.
            var upcomingSkills = skillsAtMaxRank.Except
                (
                    skillsAtSoldierRank,
                    new TroopersEqualityComparer<SoldierSkill>((s1, s2) => s1.Name == s2.Name)
                ).ToArray();
            return upcomingSkills;
        }
    }

    public void Update(SoldierSkillsData skillsData)
    {
        // A null parameters level means the signature skill is still locked.
        this.signatureSkillParametersLevel = skillsData.SignatureSkillParametersLevel ?? Constants.LockedSignatureSkillParametersLevel;
    }

    #endregion

    /// <summary>
    /// Upgrades the current signature skill level using provided duplicates count.
    /// </summary>
    /// <param name="duplicatesCount">Duplicates count.</param>
    /// <returns>Upgraded signature skill.</returns>
    public SoldierSignatureSkill CreateUpgradedSignatureSkill(int duplicatesCount)
    {
        // The first duplicate skill effect is used to unlock the signature skill.
        int skillDelta = 0;
        if (signatureSkillParametersLevel == Constants.LockedSignatureSkillParametersLevel)
        {
            // One duplicate unlocks the skill and the rest upgrade it. Example: 3 duplicates with
            // an upgrade value of 2 give 1 + 2*2 = 5.
            skillDelta = 1 + (duplicatesCount - 1) * cfg.GetSignatureSkillParametersUpgradeValue(soldierPassport.Rarity);
        }
        else
        {
            skillDelta = duplicatesCount * cfg.GetSignatureSkillParametersUpgradeValue(soldierPassport.Rarity);
        }

        // Clamped at the configured max level; the current state is not changed, only a preview
        // skill is built.
        int upgradedSignatureSkillParameters = Math.Min(signatureSkillParametersLevel + skillDelta, this.SignatureSkillParametersMaxLevel);

        return this.CreateSignatureSkill(upgradedSignatureSkillParameters);
    }

    private int SignatureSkillParametersMaxLevel
    {
        get { return cfg.GetSignatureSkillParametersMaxLevel(); }
    }

    private SoldierSignatureSkill CreateSignatureSkill(int parametersLevel)
    {
        SoldierSkillData signatureData = cfg.GetSignatureSkill(soldierPassport.Signature);
        return new SoldierSignatureSkill(signatureData.Name, signatureData.Level, parametersLevel, cfg);
    }

    private SkillsConfiguration GetSkillsConfiguration()
    {
        var config = new GameConfigProvider();
        return config.SkillsConfiguration;
    }

    private IEnumerable<SoldierSkill> GetSecondarySkillsAtRank(SoldierRank soldierRank)
    {
        return cfg.GetSecondarySkills(soldierPassport.Signature, soldierRank);
    }
}
