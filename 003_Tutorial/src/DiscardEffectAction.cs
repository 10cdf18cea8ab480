/*
 * Discards a continuous effect of one type from the actor and finishes synchronously; it is marked
 * quick. The actor is resolved and asserted alive when the action is built. If the effect is not
 * on the soldier, an error is logged and the action still finishes.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class DiscardEffectAction : BattleAction
{
    private readonly EffectType effectType;
    private readonly BattleSoldierView actor;

    public DiscardEffectAction(Grid grid, ActionName actionName, SoldierIdentity actorIdentity, EffectType effectType)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        this.effectType = effectType;
    }

    public override bool IsQuick
    {
        get { return true; }
    }

    public override void Execute()
    {
        Logger.Log(string.Format("Execute DISCARD EFFECT ACTION, effect type - {0}; Actor - {1}", effectType, actor.Identity), "ACTIONS_EXECUTION");

        // Checked first so that GetEffect is only called for an effect known to be present.
        if (actor.Effects.HasEffect(effectType))
        {
            BattleSoldierContinuousEffect effect = actor.Effects.GetEffect(effectType);
            effect.Discard();
        }
        else
        {
            Logger.LogError(string.Format("Trying to discard \"{0}\" effect but it's not applied to soldier {1}.", effectType, actor.Identity), "ACTIONS_EXECUTION");
        }

        OnFinished();
    }
}
