/*
 * Heals a soldier, plays the regeneration-plus effect, and then discards one effect of the given
 * type from the soldier unless that type is None. On every path that does not throw, the action
 * finishes in the same Execute call.
 */
using System;
using Dranera.Troopers.Common.Simulation;

public sealed class RegenerationPlusAction : BattleAction
{
    private readonly int healthAmount;
    private readonly BattleSoldierView actor;
    private readonly EffectType effectType;

    public RegenerationPlusAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, int healthAmount, EffectType effectType)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        this.healthAmount = healthAmount;
        this.effectType = effectType;
    }

    public override void Execute()
    {
        Logger.Log(
            string.Format("Execute REGENERATION PLUS ACTION, health amount - {0}; effect type - {1}; Actor - {2}", healthAmount, effectType, actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        // As in RegenerationAction, amounts of 0 or less throw before any healing.
        if (healthAmount <= 0)
        {
            throw new InvalidOperationException(
                string.Format("Trying regenerate but health amount <= 0. HealthRestored={0}", healthAmount));
        }

        actor.Heal(healthAmount);
        var regenerationPlusEffect = new RegenerationPlusEffect(actor, effectType);
        regenerationPlusEffect.Apply();

        // None means healing only, and nothing is discarded.
        if (effectType == EffectType.None)
        {
            OnFinished();
            return;
        }

        // A missing effect is logged as an error but does not stop the action, which still
        // finishes.
        if (actor.Effects.HasEffect(effectType))
        {
            var effect = actor.Effects.GetEffect(effectType);
            effect.Discard();
        }
        else
        {
            Logger.LogError(
                string.Format("Trying to discard \"{0}\" effect but it's not applied to soldier {1}.", effectType, actor.Identity), 
                LogTag.ACTIONS_EXECUTION);
        }
        
        OnFinished();
    }
}
