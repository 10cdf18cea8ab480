/*
 * One-shot level-up effect. It takes a VFX from VfxManager, attaches it to the feet bone, moves it
 * and its children onto the given layer, and plays it with a UI sound. It hands the VFX back with
 * PutFx when it finishes, but OnApplied fires right away.
 */
using UnityEngine;

public sealed class LevelUpEffect : AnimatedSoldierEffect
{
    private readonly string layer;

    public LevelUpEffect(BattleSoldierView target, string layer)
        : base(target, EffectType.LevelUp)
    {
        this.layer = layer;
    }

    public override void Apply()
    {
        ShowFx();
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.LevelUp);
        OnApplied();
    }

    private void ShowFx()
    {
        var vfx = VfxManager.GetFx(EffectType);
        vfx.FxFinished += Vfx_FxFinished;
        vfx.transform.SetParent(Target.AnimatedSoldier.Avatar.FootsBone);
        vfx.transform.Reset(true);
        // The layer name is resolved with NameToLayer, which returns -1 for an unknown name.
        vfx.transform.SetLayerRecursively(LayerMask.NameToLayer(layer));
        vfx.Play();
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        vfx.FxFinished -= Vfx_FxFinished;
        VfxManager.PutFx(vfx);
    }
}
