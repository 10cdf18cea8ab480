/// <summary>
/// One-shot effect that keeps no state: applying it plays its sound at the target and a visual
/// effect pivoted on the foot bone, then raises Applied.
/// </summary>
public sealed class AfghanSyndromeEffect : AnimatedSoldierEffect
{
    public AfghanSyndromeEffect(BattleSoldierView target)
        : base(target, EffectType.AfghanSyndrome)
    {
    }

    public override void Apply()
    {
        this.PlayFx();
        OnApplied();
    }

    private void PlayFx()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.AfghanSyndrome, Target.transform);
        VfxManager.ShowFx(EffectType, new PivotInfo(Target.AnimatedSoldier.Avatar.FootsBone), null);
    }
}
