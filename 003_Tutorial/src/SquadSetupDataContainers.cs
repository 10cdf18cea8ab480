/*
 * Soldier-related containers. PersonSoldierData bundles a passport, progress (experience and
 * rank), equipment identities, a skill level and a PvP cooldown timer. FriendSoldierHelpData ties
 * an ISoldier to a friend's game id and social identity, and SoldierRecruitmentData ties one to a
 * recruitment price and a veteran flag; both are read-only to outside code once built.
 */
using Dranera.Troopers.Common;

public sealed class FriendSoldierHelpData
{
    /// <summary>
    /// The parameter order differs from the order of the assignments, which has no effect because
    /// each assignment is independent.
    /// </summary>
    public FriendSoldierHelpData(
        ISoldier soldier,
        string friendGameId,
        PlayerSocialIdentity friendSocialIdentity)
    {
        FriendGameId = friendGameId;
        FriendSocialIdentity = friendSocialIdentity;
        Soldier = soldier;
    }

    public string FriendGameId { get; private set; }
    public PlayerSocialIdentity FriendSocialIdentity { get; private set; }
    public ISoldier Soldier { get; private set; }
}

public sealed class PersonSoldierData
{
    public ISoldierPassport Passport { get; set; }
    public PersonSoldierProgressData Progress { get; set; }
    public SoldierEquipmentData Equipment { get; set; }
    public SoldierSkillsData Skills { get; set; }
    public CountdownTimer PvPCooldownTimer { get; set; }
}

public sealed class PersonSoldierProgressData
{
    public int Experience { get; set; }
    public SoldierRank Rank { get; set; }
}

public sealed class SoldierEquipmentData
{
    public System.Collections.Generic.IEnumerable<EquipmentItemIdentity> ItemsData { get; set; }
}

public sealed class SoldierRecruitmentData
{
    public SoldierRecruitmentData(
        ISoldier rookie,
        Price recruitPrice,
        bool isVeteran)
    {
        RecruitPrice = recruitPrice;
        IsVeteran = isVeteran;
        Rookie = rookie;
    }

    public Price RecruitPrice { get; private set; }
    public bool IsVeteran { get; private set; }
    public ISoldier Rookie { get; private set; }
}

public sealed class SoldierSkillsData
{
    /// <summary>
    /// Nullable, so a missing level stays distinct from level zero.
    /// </summary>
    public int? SignatureSkillParametersLevel { get; set; }
}
