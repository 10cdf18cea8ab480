/*
 * Removes a buff from a soldier, discards the continuous effect tied to that buff, and then
 * finishes. The soldier is looked up at execution time. If it is no longer alive, the action only
 * logs a warning and still finishes.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class DiscardBuffAction : BattleAction
{
    private readonly SoldierIdentity soldierIdentity;
    private readonly BuffStatImpact buffImpact;

    public DiscardBuffAction(Grid grid, ActionName actionName, SoldierIdentity soldierIdentity, BuffStatImpact buffImpact)
        : base(grid, actionName)
    {
        this.soldierIdentity = soldierIdentity;
        this.buffImpact = buffImpact;
    }

    public override void Execute()
    {
        BattleSoldierView alivePlayer = Grid.GetAliveSoldier(soldierIdentity);
        // Uses Unity object truthiness, which is false when the lookup found no alive soldier.
        if (alivePlayer)
        {
            // The effect type is worked out from the impact before the buff is removed.
            EffectType buffEffectType = BattleSoldierEffectsFactory.GetBuffSideEffect(buffImpact);
            alivePlayer.DiscardBuff(buffImpact);

            if (alivePlayer.Effects.HasEffect(buffEffectType))
            {
                BattleSoldierContinuousEffect effect = alivePlayer.Effects.GetEffect(buffEffectType);
                effect.Discard();
            }
        }
        else
        {
            Logger.LogWarning("Try to discard buff of the dead soldier.", "Battle");
        }

        // Reached in both branches, so the action always finishes.
        OnFinished();
    }
}
