/*
 * Groups one soldier's passport, progress, equipment, skills and PvP cooldown timer into a
 * settable container.
 */
using Dranera.Troopers.Common;

public sealed class PlayerSoldierData
{
    public ISoldierPassport Passport { get; set; }
    public PlayerSoldierProgressData Progress { get; set; }
    public SoldierEquipmentData Equipment { get; set; }
    public SoldierSkillsData Skills { get; set; }
    public CountdownTimer PvPCooldownTimer { get; set; }
}
