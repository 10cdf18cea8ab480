/*
 * Turns a damage log into a set of soldier effects and applies them together as one step of an
 * action chain. The constructor builds the effects through the factory and prepares every ricochet
 * hit with the previous victim's pivot. OnExecute starts them all, and the step advances only
 * after each effect has reported Applied. OnBreak detaches from the effects and drops them, so the
 * break path never advances the chain.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;
using Dranera.Unity;

public sealed class ApplyFrontEffectAction : ExecutingAction
{
    private readonly IList<AnimatedSoldierEffect> effects;
    private int appliedEffectCount;

    public ApplyFrontEffectAction(PivotInfo previousVictimPivot, WeaponAttackInfo weaponAttackInfo, DamageEffectLog effectLog)
    {
        // The list is materialized with ToList, so the same effect instances are initialized here,
        // started in OnExecute and counted against effects.Count.
        effects = BattleSoldierEffectsFactory.CreateDamageEffects(effectLog, false).ToList();
        foreach (var effect in effects)
        {
            // Only ricochet hits need the weapon info and the previous victim's pivot; other
            // effect types are used as the factory built them.
            if (effect is RicochetHitEffect)
            {
                var ricochetHitEffect = (RicochetHitEffect)effect;
                ricochetHitEffect.Initialize(weaponAttackInfo, previousVictimPivot);
            }
        }

        appliedEffectCount = 0;
    }

    protected override void OnExecute()
    {
        foreach (var effect in effects)
        {
            // The handler is attached before Apply, so an effect that reports Applied
            // synchronously inside Apply is still counted.
            effect.Applied += Effect_Applied;
            effect.Apply();
        }
    }

    protected override void OnBreak()
    {
        foreach (var effect in effects)
        {
            effect.Applied -= Effect_Applied;
        }

        // After the handlers are detached, the list is emptied, so nothing left over can be
        // counted once the action has been broken.
        effects.Clear();
    }

    /// <summary>
    /// Counts completed effects and calls InvokeNext once the count reaches the list size. For
    /// example, with three effects the chain advances on the third Applied callback.
    /// </summary>
    private void Effect_Applied(AnimatedSoldierEffect effect)
    {
        // Each effect unsubscribes itself on its first report, so a repeated Applied from the same
        // effect cannot be counted twice.
        effect.Applied -= Effect_Applied;

        appliedEffectCount++;
        if (appliedEffectCount == effects.Count)
        {
            InvokeNext();
        }
    }
}
