using DraneraUnity.Common;

/// <summary>
/// Keeps the soldier invisible while active; visibility is restored only in Discard.
/// </summary>
public sealed class InvisibilityEffect : BattleSoldierContinuousEffect
{
    private InvisibilityHelper invisibilityHelper;

    public InvisibilityEffect(BattleSoldierView target)
        : base(target, EffectType.Invisibility)
    {
        invisibilityHelper = new InvisibilityHelper(target.AnimatedSoldier.Avatar.transform);
    }

    public override void Apply()
    {
        base.Apply();
        AudioController.Instance.PlayBattleSfx(
            AudioKeys.Battle.BattleSfx.Invisibility, this.Target.transform);
        invisibilityHelper.BecomeInvisible();
        OnApplied();
    }

    /// <summary>
    /// Builds a fresh helper so renderers are collected again from the current avatar, which may
    /// have been rebuilt.
    /// </summary>
    public override void Reset()
    {
        invisibilityHelper = new InvisibilityHelper(Target.AnimatedSoldier.Avatar.transform);
        invisibilityHelper.BecomeInvisible();
    }

    public override void Discard()
    {
        base.Discard();
        invisibilityHelper.BecomeVisible();
    }
}
