/// <summary>
/// A soldier's signature skill with the soldier's stats, and whether the soldier has unlocked it.
/// </summary>
public sealed class OwnedSoldierSignatureSkill : OwnedSoldierSkill
{
    public OwnedSoldierSignatureSkill(ISoldierStats soldierStats, SoldierSignatureSkill skill, bool isLocked)
        : base(soldierStats, skill)
    {
        Skill = skill;
        IsLocked = isLocked;
    }

    public new SoldierSignatureSkill Skill { get; private set; }

    public bool IsLocked { get; private set; }
}
