/*
 * One-shot effect that plays the regeneration sound and a RegenerationPlus VFX at the feet bone,
 * tinted by the effect type passed in: red for Burning, green for Poison, and defaultColor
 * otherwise. The tint is set through a ChangeMaterialColor component on the VFX and is skipped
 * when the VFX has none.
 */
using UnityEngine;

public sealed class RegenerationPlusEffect : AnimatedSoldierEffect
{
    private readonly Color defaultColor = new Color(1.00f, 0.25490198f, 1.00f);
    private readonly Color effectColor;
    private ManagedVfx vfx;
    private ChangeMaterialColor changeMaterialColor;

    public RegenerationPlusEffect(BattleSoldierView target, EffectType effectType)
        : base(target, EffectType.RegenerationPlus)
    {
        // The effectType argument only chooses the tint; the effect itself is always created as
        // RegenerationPlus.
        this.effectColor = EffectTypeToColor(effectType);
    }

    public override void Apply()
    {
        AudioController.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Regeneration, this.Target.transform);
        // On a repeated Apply, the component from the previous VFX is set back to the default
        // color before a new VFX is fetched.
        if (changeMaterialColor)
        {
            changeMaterialColor.SetTintColor(defaultColor);
        }

        vfx = VfxManager.GetFx(this.EffectType);
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = Vector3.zero;
        vfx.FxFinished += Vfx_FxFinished;
        vfx.Play();

        // The component is looked up on each new VFX, and the next Apply uses it to reset the
        // tint.
        changeMaterialColor = vfx.GetComponent<ChangeMaterialColor>();
        if (changeMaterialColor)
        {
            changeMaterialColor.SetTintColor(effectColor);
        }
    }

    private Color EffectTypeToColor(EffectType type)
    {
        switch (type)
        {
            case EffectType.Burning:
                return Color.red;

            case EffectType.Poison:
                return Color.green;

            default:
                return this.defaultColor;
        }
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        vfx.FxFinished -= Vfx_FxFinished;
        VfxManager.PutFx(vfx);
        OnApplied();
    }
}
