/*
 * Base for effects shown on a battle soldier view. It holds the target and the effect type, and
 * each subclass implements Apply and calls OnApplied once its work is done so that Applied
 * subscribers are told.
 */
using System;
using Dranera.Unity;

public abstract class AnimatedSoldierEffect
{
    protected AnimatedSoldierEffect(BattleSoldierView target, EffectType effectType)
    {
        Target = target;
        EffectType = effectType;
    }

    public event Action<AnimatedSoldierEffect> Applied;

    public EffectType EffectType { get; private set; }

    protected BattleSoldierView Target { get; private set; }

    /// <summary>
    /// Looked up from the singleton on each access rather than stored in the effect.
    /// </summary>
    protected SoldierVfxManager VfxManager
    {
        get { return Singleton<SoldierVfxManager>.Instance; }
    }

    public abstract void Apply();

    protected void OnApplied()
    {
        Logger.Log(string.Format("Apply effect {0} to soldier {1}", EffectType, Target.name), "EFFECTS");
        // With no subscribers the event is null, so only the log line is written.
        if (this.Applied != null)
        {
            Applied(this);
        }
    }
}
