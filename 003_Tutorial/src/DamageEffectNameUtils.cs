using Dranera.Troopers.Common.Simulation;

/// <summary>
/// When the replay shows a damage effect: a ricochet is shown before the hit it leads to, every
/// other effect after the hit's damage (and death) is shown. Reflected damage hurts the attacker,
/// a sadist's pleasure heals it; both carry the attacker's damage or heal in the effect's log.
/// </summary>
public static class DamageEffectNameUtils
{
    public static bool IsPostEffect(this DamageEffectName effectName)
    {
        return effectName != DamageEffectName.None && effectName != DamageEffectName.Ricochet;
    }

    /// <summary>
    /// The effect's log holds the attacker's DamageLogItem under LogKey.Damage.
    /// </summary>
    public static bool IsDamageAttacker(this DamageEffectName effectName)
    {
        return effectName == DamageEffectName.ReflectDamage || effectName == DamageEffectName.AnEyeForAnEye;
    }

    /// <summary>
    /// The effect's log holds the attacker's HealLogItem under LogKey.Heal.
    /// </summary>
    public static bool IsHealAttacker(this DamageEffectName effectName)
    {
        return effectName == DamageEffectName.AttackerIsSadist;
    }

    /// <summary>
    /// The effect is shown on the attacker rather than on the damaged soldier.
    /// </summary>
    public static bool IsAttackerEffect(this DamageEffectName effectName)
    {
        return effectName == DamageEffectName.AttackerIsSadist || effectName == DamageEffectName.AttackerHasAfghanSyndrome;
    }
}
