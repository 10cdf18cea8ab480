/*
 * Continuous effect that swaps the avatar's materials for an invisible one while applied and
 * restores them on discard. It does this through an InvisibilityHelper bound to the avatar's root
 * transform, and it keeps that root so Reset can tell whether the avatar object has been replaced.
 */
using DraneraUnity.Common;
using UnityEngine;

public sealed class InvisibilityEffect : BattleSoldierContinuousEffect
{
    private InvisibilityHelper invisibilityHelper;
    private Transform invisibilityRoot;

    public InvisibilityEffect(BattleSoldierView target)
        : base(target, EffectType.Invisibility)
    {
        invisibilityRoot = target.AnimatedSoldier.Avatar.transform;
        invisibilityHelper = new InvisibilityHelper(invisibilityRoot);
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
    /// Builds a fresh helper when the avatar has been rebuilt, so renderers are collected again
    /// from the current avatar.
    /// </summary>
    public override void Reset()
    {
        Transform avatarRoot = Target.AnimatedSoldier.Avatar.transform;
        // An unchanged root means the helper's renderer list and material backups still match the
        // avatar, so nothing is redone.
        if (avatarRoot == invisibilityRoot)
            return;
        invisibilityRoot = avatarRoot;
        invisibilityHelper = new InvisibilityHelper(avatarRoot);
        invisibilityHelper.BecomeInvisible();
    }

    public override void Discard()
    {
        base.Discard();
        invisibilityHelper.BecomeVisible();
    }
}
