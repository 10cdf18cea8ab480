/*
 * Base for effects that stay on a soldier. Apply keeps at most one effect of each type in the
 * target's effect collection by discarding any existing one first. Discard removes the type from
 * that collection again.
 */
using Dranera.Unity;

public abstract class BattleSoldierContinuousEffect : AnimatedSoldierEffect
{
    protected BattleSoldierContinuousEffect(BattleSoldierView target, EffectType effectType)
        : base(target, effectType)
    {
    }

    public override void Apply()
    {
        if (Target.Effects.HasEffect(this.EffectType))
        {
            var effect = Target.Effects.GetEffect(this.EffectType);
            // The base Discard removes this type from the collection, so the old effect is gone
            // before this one is added.
            effect.Discard();
        }

        Target.Effects.AddEffect(this);
    }

    /// <summary>
    /// Hook for subclasses to reattach their visuals to the soldier; it is empty here.
    /// </summary>
    public virtual void Reset()
    {
    }

    public virtual void Discard()
    {
        Logger.Log(string.Format("Discard continuous effect {0}, attached to soldier {1}", this.EffectType, Target.AnimatedSoldier.Avatar.SoldierClass), "EFFECTS");
        Target.Effects.RemoveEffect(EffectType);
    }
}
