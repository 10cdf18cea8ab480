/*
 * Builds player soldiers from stored soldier data, from a recruitment result, or from an existing
 * soldier plus a number of duplicate recruits. Every path ends in Create(PersonSoldierData), which
 * wires progress, equipment, skills, stats and the PvP cooldown around one passport. The other two
 * first produce a PersonSoldierData, either a fresh rookie or a copy of an existing soldier's
 * state with an upgraded signature skill.
 */
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Utils;

public sealed class PlayerSoldierFactory : IPlayerSoldierFactory
{
    private readonly Player player;
    private readonly ISoldierComponent soldierComponent;

    public PlayerSoldierFactory(Player player, ISoldierComponent soldierComponent)
    {
        this.player = player;
        this.soldierComponent = soldierComponent;
    }

    public PlayerSoldier Create(PersonSoldierData soldierData)
    {
        // Order matters: skills take the progress object, and stats take progress, equipment and
        // skills as bonus providers.
        var progress = new PlayerSoldierProgress(soldierData.Passport, soldierComponent, player, soldierData.Progress);
        var equipment = new PlayerSoldierEquipment(soldierData.Passport, soldierComponent, player.GetInventoryAccess<EquipmentItem>(), player, soldierData.Equipment);
        var skills = new PlayerSoldierSkills(soldierData.Passport, progress, soldierData.Skills);
        var stats = CreateSoldierStats(soldierData.Passport, progress, equipment, skills);
        var pvpCooldown = new PvPCooldown(soldierComponent, player, soldierData.PvPCooldownTimer, soldierData.Passport);

        return new PlayerSoldier(soldierData.Passport, stats, progress, equipment, skills, pvpCooldown);
    }

    public PlayerSoldier Create(RecruitmentResultData soldierRecruitmentData)
    {
        var personSoldierData = GetRookieSoldierData(soldierRecruitmentData.RookiePassport);
        var soldier = Create(personSoldierData);
        // Copies beyond the first count as duplicates: a result with Count 3 builds the rookie,
        // then rebuilds it with its signature skill upgraded for 2 duplicates.
        if (soldierRecruitmentData.Count > 1)
        {
            return Create(soldier, soldierRecruitmentData.Count - 1);
        }

        return soldier;
    }

    public PlayerSoldier Create(PlayerSoldier duplicatedSoldier, int duplicatedRookiesCount)
    {
        var personSoldierData = GetUpgradedSoldierData(duplicatedSoldier, duplicatedRookiesCount);
        return Create(personSoldierData);
    }

    private PlayerSoldierStats CreateSoldierStats(ISoldierPassport soldierPassport, PlayerSoldierProgress soldierProgress, ISoldierEquipment soldierEquipment, ISoldierSkills soldierSkills)
    {
        // Progress contributes to general stat bonuses only; attack bonuses come from equipment
        // and skills.
        var statsBonusProviders = new ISoldierStatsBonusProvider[] { soldierEquipment, soldierSkills, soldierProgress };
        var attackStatsBonusProviders = new ISoldierAttackStatsBonusProvider[] { soldierEquipment, soldierSkills };
        return new PlayerSoldierStats(soldierPassport, soldierProgress, statsBonusProviders, attackStatsBonusProviders);
    }

    /// <summary>
    /// A rookie starts with zero experience at the first rank, no equipped items, default skills
    /// data and a new countdown timer for the PvP cooldown.
    /// </summary>
    private PersonSoldierData GetRookieSoldierData(ISoldierPassport rookiePassport)
    {
        var soldierProgressData = new PersonSoldierProgressData
        {
            Experience = 0,
            Rank = SoldierRankUtils.First
        };
        var soldierEqupmentData = new SoldierEquipmentData { ItemsData = new EquipmentItemIdentity[0] };
        var personSoldierData = new PersonSoldierData
        {
            Passport = rookiePassport,
            Progress = soldierProgressData,
            Equipment = soldierEqupmentData,
            Skills = new SoldierSkillsData(),
            PvPCooldownTimer = new CountdownTimer(new SimpleTimer())
        };
        return personSoldierData;
    }

    /// <summary>
    /// Carries over the soldier's experience, rank, equipped item identities and its current PvP
    /// cooldown timer object. The skills data holds only the upgraded signature skill's parameters
    /// level, with other fields left at their defaults.
    /// </summary>
    private PersonSoldierData GetUpgradedSoldierData(PlayerSoldier soldier, int duplicatesCount)
    {
        var signatureSkill = soldier.Skills.CreateUpgradedSignatureSkill(duplicatesCount);
        var skillsData = new SoldierSkillsData
        {
            SignatureSkillParametersLevel = signatureSkill.ParametersLevel
        };

        var progressData = new PersonSoldierProgressData
        {
            Experience = soldier.Progress.Experience,
            Rank = soldier.Progress.Rank
        };
        var equipmentData = new SoldierEquipmentData
        {
            ItemsData = soldier.Equipment.GetEquippedItems().Select(item => item.Identity)
        };
        var personSoldierData = new PersonSoldierData
        {
            Passport = soldier.Passport,
            Progress = progressData,
            Equipment = equipmentData,
            Skills = skillsData,
            PvPCooldownTimer = soldier.PvPCooldown.PvPCooldownTimer
        };
        return personSoldierData;
    }
}
