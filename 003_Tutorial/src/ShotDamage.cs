using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// One soldier's damage from one shot of an attack, as the log gives it, and the effects that the
/// hit leaves on the damaged soldier and on the attacker once its damage has been shown.
/// </summary>
public sealed class ShotDamage
{
    public ShotDamage(DamageLogItem logItem)
    {
        AssertUtils.NotNull(logItem, "logItem");

        DamagedSoldier = logItem.SoldierId;
        InitialTarget = logItem.TargetSoldierId;
        Amount = logItem.Amount;
        IsMortal = logItem.IsMortal;
        IsCritical = logItem.IsCritical;
        IsDodged = logItem.IsDodged;
        ShotIndex = logItem.ShotIndex;
        ThrowToPosition = logItem.ThrowToPosition;
        Effects = logItem.DamageEffects.ToList();
    }

    public SoldierIdentity DamagedSoldier { get; private set; }

    /// <summary>
    /// The soldier that the shot was aimed at; another soldier may have taken the damage.
    /// </summary>
    public SoldierIdentity InitialTarget { get; private set; }

    public int Amount { get; private set; }

    public bool IsMortal { get; private set; }

    public bool IsCritical { get; private set; }

    public bool IsDodged { get; private set; }

    /// <summary>
    /// The shot of the attack that did the damage.
    /// </summary>
    public int ShotIndex { get; private set; }

    public IList<DamageEffectLog> Effects { get; private set; }

    /// <summary>
    /// Where the hit throws the damaged soldier; null when it stays.
    /// </summary>
    public Position ThrowToPosition { get; private set; }

    public bool IsThrowDamagedSoldier
    {
        get { return ThrowToPosition != null; }
    }

    /// <summary>
    /// A critical blow that kills is shown in slow motion.
    /// </summary>
    public bool IsLounchSlowMotion
    {
        get { return IsMortal && IsCritical; }
    }

    public IEnumerable<AnimatedSoldierEffect> GetVictimPostEffects(bool isVictimAlive)
    {
        return GetPostEffects(false, isVictimAlive);
    }

    public IEnumerable<AnimatedSoldierEffect> GetAttackerPostEffect(bool isAttackerAlive)
    {
        return GetPostEffects(true, isAttackerAlive);
    }

    private IEnumerable<AnimatedSoldierEffect> GetPostEffects(bool ofAttacker, bool isAlive)
    {
        return Effects
            .Where(effect => effect.Name.IsPostEffect() && effect.Name.IsAttackerEffect() == ofAttacker)
            .SelectMany(effect => BattleSoldierEffectsFactory.CreateDamageEffects(effect, !isAlive))
            .ToList();
    }
}
