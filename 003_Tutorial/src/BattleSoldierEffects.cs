/*
 * Keeps at most one continuous effect per EffectType for a soldier, with lookup, add and remove,
 * and a discard or reset over all stored effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class BattleSoldierEffects
{
    private readonly Dictionary<EffectType, BattleSoldierContinuousEffect> appliedEffects =
        new Dictionary<EffectType, BattleSoldierContinuousEffect>();

    public bool HasEffect(EffectType effectType)
    {
        return appliedEffects.ContainsKey(effectType);
    }

    public BattleSoldierContinuousEffect GetEffect(EffectType effectType)
    {
        // Throws KeyNotFoundException when the type is absent, so check HasEffect first.
        return appliedEffects[effectType];
    }

    /// <summary>
    /// A second effect of a type already present throws instead of replacing the first.
    /// </summary>
    public void AddEffect(BattleSoldierContinuousEffect effect)
    {
        if (!appliedEffects.ContainsKey(effect.EffectType))
        {
            appliedEffects.Add(effect.EffectType, effect);
        }
        else
        {
            throw new InvalidOperationException(string.Format(
                "Can't add new effect. Animated soldier already has effect {0}.", effect.EffectType));
        }
    }

    public void RemoveEffect(EffectType effectType)
    {
        if (appliedEffects.ContainsKey(effectType))
        {
            appliedEffects.Remove(effectType);
        }
    }

    public void DiscardAllEffects()
    {
        // Values are copied before the loop, so Discard can call RemoveEffect on this collection
        // without breaking iteration.
        var effects = new List<BattleSoldierContinuousEffect>(appliedEffects.Count);
        effects.AddRange(appliedEffects.Select(appliedEffect => appliedEffect.Value));
        foreach (var effect in effects)
        {
            effect.Discard();
        }
    }

    public void ResetAllEfects()
    {
        foreach (var appliedEffect in appliedEffects)
        {
            appliedEffect.Value.Reset();
        }
    }
}
