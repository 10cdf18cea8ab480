/// <summary>
/// One-shot effect that asks VfxManager to show its VFX at the soldier's feet bone and reports
/// applied at once.
/// </summary>
public sealed class ProvocationExclamationEffect : AnimatedSoldierEffect
{
    public ProvocationExclamationEffect(BattleSoldierView target)
		: base(target, EffectType.ProvocationExclamation)
    {
    }

    public override void Apply()
    {
        VfxManager.ShowFx(EffectType, new PivotInfo(Target.AnimatedSoldier.Avatar.FootsBone), null);
        OnApplied();
    }
}
