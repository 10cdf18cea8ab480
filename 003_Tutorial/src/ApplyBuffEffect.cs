/*
 * Effect that hands a simulation buff stat impact to its target view and then raises Applied at
 * once, with no visuals of its own.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class ApplyBuffEffect : AnimatedSoldierEffect
{
    private readonly BuffStatImpact buffImpact;

    public ApplyBuffEffect(BattleSoldierView target, BuffStatImpact buffImpact)
        : base(target, EffectType.Buff)
    {
        this.buffImpact = buffImpact;
    }

    public override void Apply()
    {
        Target.ApplyBuff(buffImpact);
        OnApplied();
    }
}
