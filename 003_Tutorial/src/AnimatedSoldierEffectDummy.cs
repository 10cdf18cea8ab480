using UnityEngine;

/// <summary>
/// This effect is used on state load in case AnimatedSoldierEffect was previously active. 
/// Some implementations of AnimatedSoldierEffect need access to grid in their constructor. As soon as we do not have access to grid we need better implementation of this effect but can't have abstract class in constructor of AnimatedSoldierEffect.
/// </summary>
public sealed class AnimatedSoldierEffectDummy : AnimatedSoldierEffect
{
    /// <summary>
    /// Applies nothing and only reports itself applied, so loading state with it still completes
    /// the apply flow.
    /// </summary>
    public AnimatedSoldierEffectDummy(BattleSoldierView target) : base(target, EffectType.None) { }

    public override void Apply()
    {
        OnApplied();
    }
}
