/// <summary>
/// Continuous effect with no VFX: Apply and Reset put the soldier into its weakness state, and
/// Discard returns it to steady.
/// </summary>
public sealed class WeaknessEffect : BattleSoldierContinuousEffect
{
    public WeaknessEffect(BattleSoldierView target)
        : base(target, EffectType.Weakness)
    {
    }

    public override void Apply()
    {
        base.Apply();
        Reset();
        OnApplied();
    }

    public override void Reset()
    {
        Target.AnimatedSoldier.StartWeakness();
    }

    public override void Discard()
    {
        base.Discard();
        Target.AnimatedSoldier.StartSteady();
    }
}
