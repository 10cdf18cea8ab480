using Dranera.Troopers.Common;

/// <summary>
/// Contains information about synergy skill.
/// </summary>
public sealed class SynergySkillInfo
{
    private readonly ISoldierPassport synergyOwner;
    private readonly IFightingSquad ownerSquad;

    /// <summary>
    /// Initializes new instance of SynergySkill.
    /// </summary>
    /// <param name="synergyOwner">Passport of the owner of the synergy skill </param>
    /// <param name="ownerSquad">Squad containing synergy skill's owner </param>
    /// <param name="synergySkill">Synergy skill</param>
    /// <param name="buddy">Soldier responsible for the synergy skill</param>
    public SynergySkillInfo(ISoldierPassport synergyOwner, IFightingSquad ownerSquad, SoldierSkill synergySkill, SoldierSignature buddy)
    {
        this.synergyOwner = synergyOwner;
        this.ownerSquad = ownerSquad;
        this.Skill = synergySkill;
        this.Buddy = buddy;
    }

    /// <summary>
    /// Gets a synergy skill.
    /// </summary>
    public SoldierSkill Skill { get; private set; }

    /// <summary>
    /// Gets a soldier signature skill id.
    /// </summary>
    public SoldierSignature Buddy { get; private set; }

    /// <summary>
    /// Gets a value indicating whether skill is active.
    /// </summary>
    public bool IsSkillActive
    {
        // Active only while both the buddy and the owner are fighters in the squad; the result is
        // evaluated live on each read.
        get { return ownerSquad.HasFighter(Buddy) && ownerSquad.IsFighter(synergyOwner); }
    }
}
