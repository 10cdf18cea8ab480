/*
 * Builds a fresh list of animated effects on each call and keeps no state between calls.
 * CreateDamageEffects finds the target's view on the grid, then maps the logged effect name to
 * effects. Names without a case of their own go through GetLastingEffect to an EffectType, and
 * buff impacts go through GetBuffSideEffect. Both of those EffectTypes reach AddEffect, which is
 * the one place that turns a lasting EffectType into an effect object.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Builds the effects that the replay shows on battle soldiers: those of a damage effect in the log
/// (on the soldier the effect names), and the lasting effect that a buff brings with it.
/// </summary>
public static class BattleSoldierEffectsFactory
{
    /// <summary>
    /// Reads Grid.Instance on every access, so the factory always works on whatever grid is
    /// current.
    /// </summary>
    private static Grid Grid
    {
        get { return Grid.Instance; }
    }

    /// <summary>
    /// The effects of a logged damage effect on its soldier. A dead soldier only shows the effects
    /// that play on the fallen (instant karma); a soldier no longer on the grid shows none.
    /// </summary>
    public static IEnumerable<AnimatedSoldierEffect> CreateDamageEffects(DamageEffectLog effectLog, bool isTargetDead)
    {
        AssertUtils.NotNull(effectLog, "effectLog");

        var effects = new List<AnimatedSoldierEffect>();
        // The flag chooses the lookup, so it must match the soldier's real state. A living soldier
        // passed as dead is not found, and the call returns an empty list.
        var target = isTargetDead ? Grid.GetDeadSoldier(effectLog.Target) : Grid.GetAliveSoldier(effectLog.Target);
        if (!target)
        {
            return effects;
        }

        if (isTargetDead)
        {
            // Only InstantKarma plays on a dead soldier. Every other name returns the empty list
            // here.
            if (effectLog.Name == DamageEffectName.InstantKarma)
            {
                effects.Add(new InstantKarmaEffect(target));
            }

            return effects;
        }

        // Each living-soldier case adds its own effect object. Burning and HolyFire share
        // BurningEffect and differ only by EffectType.
        switch (effectLog.Name)
        {
            case DamageEffectName.Burning:
                effects.Add(new BurningEffect(target, EffectType.Burning));
                break;
            case DamageEffectName.HolyFire:
                effects.Add(new BurningEffect(target, EffectType.HolyFire));
                break;
            case DamageEffectName.Toxic:
                effects.Add(new RadioactiveEffect(target));
                break;
            case DamageEffectName.AttackerIsSadist:
                effects.Add(new SadistEffect(target));
                break;
            case DamageEffectName.AttackerHasAfghanSyndrome:
                effects.Add(new AfghanSyndromeEffect(target));
                break;
            // InstantKarma also plays on a living target, so it appears in both branches.
            case DamageEffectName.InstantKarma:
                effects.Add(new InstantKarmaEffect(target));
                break;
            case DamageEffectName.Ricochet:
                effects.Add(new RicochetHitEffect(target));
                break;
            case DamageEffectName.Disarm:
                effects.Add(new DisarmEffect(target));
                break;
            // A buff adds up to two effects. For example, a negative Attack impact adds
            // ApplyBuffEffect and then WeaknessEffect. A positive Attack impact adds only
            // ApplyBuffEffect, because its side effect is None.
            case DamageEffectName.Buff:
                var buffImpact = effectLog.Parameters.GetParameter<BuffStatImpact>(LogKey.BuffImpact);
                effects.Add(new ApplyBuffEffect(target, buffImpact));
                AddEffect(effects, GetBuffSideEffect(buffImpact), target);
                break;
            case DamageEffectName.ActionPointsBonus:
                // The bonus amount comes from the log's parameters and is passed through
                // unchanged.
                effects.Add(new ActionPointsBonusEffect(target, effectLog.Parameters.GetParameter<int>(LogKey.Amount)));
                break;
            default:
                // Any other name is treated as a lasting effect. For example, Poison maps to
                // EffectType.Poison and then to PoisonEffect. A name that GetLastingEffect doesn't
                // list maps to None and adds nothing.
                AddEffect(effects, GetLastingEffect(effectLog.Name), target);
                break;
        }

        return effects;
    }

    /// <summary>
    /// The lasting effect that shows a buff on its soldier: a weakened attack, a lowered defence,
    /// a lowered hit chance, a raised defence; None for a buff that shows nothing.
    /// </summary>
    public static EffectType GetBuffSideEffect(BuffStatImpact buffImpact)
    {
        AssertUtils.NotNull(buffImpact, "buffImpact");

        // Only Defense shows something when positive (Resistance). Attack and HitChance show
        // something only when negative, and any other stat shows nothing whatever its sign.
        switch (buffImpact.BuffStat)
        {
            case BuffStat.Attack:
                return buffImpact.IsPositive ? EffectType.None : EffectType.Weakness;
            case BuffStat.Defense:
                return buffImpact.IsPositive ? EffectType.Resistance : EffectType.Defenseless;
            case BuffStat.HitChance:
                return buffImpact.IsPositive ? EffectType.None : EffectType.Blindness;
            default:
                return EffectType.None;
        }
    }

    /// <summary>
    /// Maps each damage name to the lasting EffectType of the same meaning. Invisible becomes
    /// Invisibility; every other listed name keeps its own name.
    /// </summary>
    private static EffectType GetLastingEffect(DamageEffectName effectName)
    {
        switch (effectName)
        {
            case DamageEffectName.Deafen:
                return EffectType.Deafen;
            case DamageEffectName.Weakness:
                return EffectType.Weakness;
            case DamageEffectName.Defenseless:
                return EffectType.Defenseless;
            case DamageEffectName.Blindness:
                return EffectType.Blindness;
            case DamageEffectName.Resistance:
                return EffectType.Resistance;
            case DamageEffectName.Poison:
                return EffectType.Poison;
            case DamageEffectName.Panic:
                return EffectType.Panic;
            case DamageEffectName.Bleeding:
                return EffectType.Bleeding;
            case DamageEffectName.Invisible:
                return EffectType.Invisibility;
            case DamageEffectName.AnEyeForAnEye:
                return EffectType.AnEyeForAnEye;
            case DamageEffectName.ReflectDamage:
                return EffectType.ReflectDamage;
            default:
                return EffectType.None;
        }
    }

    /// <summary>
    /// Any EffectType without a case adds nothing. This covers None, Burning and HolyFire, so
    /// callers may pass None without checking first.
    /// </summary>
    private static void AddEffect(List<AnimatedSoldierEffect> effects, EffectType effectType, BattleSoldierView target)
    {
        switch (effectType)
        {
            case EffectType.Deafen:
                effects.Add(new DeafenEffect(target));
                break;
            case EffectType.Weakness:
                effects.Add(new WeaknessEffect(target));
                break;
            case EffectType.Defenseless:
                effects.Add(new DefenselessEffect(target));
                break;
            case EffectType.Blindness:
                effects.Add(new BlindnessEffect(target));
                break;
            case EffectType.Resistance:
                effects.Add(new ResistanceEffect(target));
                break;
            case EffectType.Poison:
                effects.Add(new PoisonEffect(target));
                break;
            case EffectType.Panic:
                effects.Add(new PanicEffect(target));
                break;
            case EffectType.Bleeding:
                effects.Add(new BleedingEffect(target));
                break;
            case EffectType.Invisibility:
                effects.Add(new InvisibilityEffect(target));
                break;
            case EffectType.AnEyeForAnEye:
                effects.Add(new AnEyeForAnEyeEffect(target));
                break;
            case EffectType.ReflectDamage:
                effects.Add(new ReflectDamageEffect(target));
                break;
        }
    }
}
