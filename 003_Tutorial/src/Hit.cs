/*
 * Plays out a resolved shot on the battle view by building a tree of ExecutingAction steps from
 * the ShotDamage records and running it. Non-ricochet damages are shown as a concurrent set, then
 * ricochet damages run one after another, each starting from the victim hit before it. At the end
 * ImpactFinished and VisualizationFinished are raised. Each damage runs front effects, optional
 * slow motion, victim damage, attacker health change, throw and suffer animations, and post
 * effects, in that order. Victims are looked up alive on the grid, so damage for a soldier no
 * longer alive there is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;
using Dranera.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

public class Hit : IHitImpact
{
    private readonly HitEffectsManager vfxManager;
    private readonly AudioController audioController;

    private readonly WeaponAttackInfo attackInfo;
    private readonly BattleSoldierView attacker;
    private readonly IList<ShotDamage> damages;
    private readonly Grid grid;

    public Hit(Grid grid, HitEffectsManager vfxManager, AudioController audioController, IList<ShotDamage> damages, WeaponAttackInfo attackInfo, BattleSoldierView attacker)
    {
        // Only attacker is checked. Every damage step later reads its transform and IsAlive.
        AssertUtils.NotNull(attacker, "attacker");
        this.grid = grid;
        this.vfxManager = vfxManager;
        this.audioController = audioController;
        this.damages = damages;
        this.attackInfo = attackInfo;
        this.attacker = attacker;
    }

    public event Action ImpactFinished;

    public event Action VisualizationFinished;

    public bool IsHit
    {
        get { return true; }
    }

    /// <summary>
    /// The flow is rebuilt from the same damages list on each call.
    /// </summary>
    public virtual void Apply(Vector3 target)
    {
        ExecutingAction flow = GetHitActionsFlow();
        flow.Execute();
    }

    protected void PlayHitVfx(Vector3 pivot)
    {
        Vector3 shootPivot = pivot.AddY(-pivot.y);
        vfxManager.PlayHitTargetFx(attackInfo, new PivotInfo(shootPivot, Quaternion.identity));
    }

    protected void PlayHitSfx(Transform pivot)
    {
        var sfx = AudioKeys.Battle.GetTargetHitSfx(attackInfo);
        audioController.PlayBattleSfx(sfx, pivot);

        // The extra hit sound plays only for attacks that have one, and uses the same pivot as the
        // main sound.
        if (AudioKeys.Battle.HasAdditionalHitSfx(attackInfo))
        {
            audioController.PlayBattleSfx(AudioKeys.Battle.GetTargetHitAdditionalSfx(attackInfo), pivot, 0.4f);
        }
    }

    private ExecutingAction GetHitActionsFlow()
    {
        // The common stage, the ricochet stage and the completion call go to CreateSequence in
        // this order.
        ExecutingAction commonDamagesFlow = GetCommonDamagesActionsFlow();
        ExecutingAction ricochetDamagesFlow = GetRicochetDamagesActionsFlow();
        var onCompleteFlow = new FunctionalityAction(OnCompleteActionsExecution);
        return ExecutingAction.CreateSequence(commonDamagesFlow, ricochetDamagesFlow, onCompleteFlow);
    }

    private ExecutingAction GetCommonDamagesActionsFlow()
    {
        // With no damage records at all the shot is a miss, shown as a miss hint over the
        // attacker's own transform.
        if (damages.Count == 0)
        {
            return new FunctionalityAction(() => ShowMissHint(attacker.transform));
        }

        var flows = new List<ExecutingAction>();
        for (int i = 0; i < damages.Count; i++)
        {
            ShotDamage damage = damages[i];
            BattleSoldierView victim = grid.GetAliveSoldier(damage.DamagedSoldier);
            // A soldier the grid no longer returns as alive is skipped, so its damage is neither
            // shown nor applied.
            if (victim)
            {
                var singleDamageFlow = GetDamageApplyFlow(victim, damage, PivotInfo.Origin);
                // Ricochet damages are left out here and picked up by
                // GetRicochetDamagesActionsFlow. All is true for an empty effect list, so a damage
                // with no effects counts as common.
                if (damage.Effects.All(t => t.Name != DamageEffectName.Ricochet))
                {
                    flows.Add(singleDamageFlow);
                }
            }
        }

        // When nothing qualifies, Empty is returned so the outer sequence still has a step to run.
        return flows.Count > 0 ? ExecutingAction.CreateConcurrentSet(flows) : ExecutingAction.Empty;
    }

    private ExecutingAction GetRicochetDamagesActionsFlow()
    {
        var flows = new List<ExecutingAction>();
        // Starts at the origin and moves to each alive victim in list order, including
        // non-ricochet ones. For damages [A common, B ricochet, C ricochet], B starts from A and C
        // starts from B.
        var previousDamageTargetPivot = PivotInfo.Origin;

        for (int i = 0; i < damages.Count; i++)
        {
            ShotDamage damage = damages[i];
            BattleSoldierView victim = grid.GetAliveSoldier(damage.DamagedSoldier);
            if (victim)
            {
                var singleDamageFlow = GetDamageApplyFlow(victim, damage, previousDamageTargetPivot);
                if (damage.Effects.Any(t => t.Name == DamageEffectName.Ricochet))
                {
                    flows.Add(singleDamageFlow);
                }

                previousDamageTargetPivot = new PivotInfo(victim.transform); //ricochet is visible from target
            }
        }

        // This is a sequence rather than a concurrent set, so each bounce plays after the previous
        // one.
        return flows.Count > 0 ? ExecutingAction.CreateSequence(flows) : ExecutingAction.Empty;
    }

    private ExecutingAction GetDamageApplyFlow(BattleSoldierView victim, ShotDamage damage, PivotInfo previousDamageTargetPivot)
    {

        ExecutingAction frontEffectsFlow = GetFrontEffectsApplyFlow(damage, previousDamageTargetPivot);
        var tempBattleTimebarFlow = new FunctionalityAction(() =>
        {
            TryLaunchSlowMotion(damage);
        });
        var damageFlow = new FunctionalityAction(() => ApplyVictimDamage(victim, damage));
        var attackerDamageFlow = new FunctionalityAction(() => ApplyAttackerHealthChange(damage));
        // The throw runs only when the damage threw the victim. Otherwise Empty keeps the
        // concurrent set below the same shape.
        ExecutingAction throwVictimFlow = damage.IsThrowDamagedSoldier ? new ThrowSoldierAction(victim, grid, damage.ThrowToPosition) : ExecutingAction.Empty;
        var sufferFlow = new FunctionalityAction(() => LaunchSuffers(victim, damage));
        // Throw and suffer start together, so the death or hit animation is launched while the
        // knockback plays.
        ExecutingAction sufferingFlow = ExecutingAction.CreateConcurrentSet(new List<ExecutingAction>() { throwVictimFlow, sufferFlow });
        var postEffectsFlow = new FunctionalityAction(() => ApplyPostEffects(damage));

        // Victim damage and attacker health change both run before sufferingFlow, so LaunchSuffers
        // sees the final IsAlive of both soldiers.
        return ExecutingAction.CreateSequence(frontEffectsFlow, tempBattleTimebarFlow, damageFlow, attackerDamageFlow, sufferingFlow, postEffectsFlow);
    }

    private ExecutingAction GetFrontEffectsApplyFlow(ShotDamage damage, PivotInfo previousDamageTargetPivot)
    {
        var effectFlows = new List<ExecutingAction>();
        foreach (DamageEffectLog logEffect in damage.Effects)
        {
            var effectName = logEffect.Name;
            if (effectName.IsPostEffect())
            {
                // Post effects are skipped here and applied by ApplyPostEffects as the last step.
                continue;
            }

            // Front effects start from the given pivot: the origin for common damages, the
            // previous victim for ricochets.
            var applyEffectFlow = new ApplyFrontEffectAction(previousDamageTargetPivot, attackInfo, logEffect);
            effectFlows.Add(applyEffectFlow);
        }

        return effectFlows.Count > 0 ? ExecutingAction.CreateConcurrentSet(effectFlows) : ExecutingAction.Empty;
    }

    private void ApplyVictimDamage(BattleSoldierView victim, ShotDamage damage)
    {
        // A zero or negative amount shows a miss hint over the victim and leaves its health
        // unchanged.
        if (damage.Amount > 0)
        {
            ShowDamageHint(victim, damage);
            // Logged before ApplyDamage so the message reports health as it was before the hit.
            LogAppliedDamage(victim, damage);
            victim.ApplyDamage(damage.Amount);
        }
        else
        {
            ShowMissHint(victim.transform);
        }
    }

    private void ShowDamageHint(BattleSoldierView victim, ShotDamage damage)
    {
        BattleHintHelper.ShowDamageHint(victim.transform, damage);
    }

    private void ShowMissHint(Transform pivot)
    {
        BattleHintHelper.ShowMissHint(pivot);
    }

    private void ApplyAttackerHealthChange(ShotDamage damage)
    {
        // Each effect is tested for both attacker damage and attacker heal, as two separate
        // checks, in the order the effects are listed.
        foreach (DamageEffectLog logEffect in damage.Effects)
        {
            var effectName = logEffect.Name;

            if (effectName.IsDamageAttacker())
            {
                var damageItem = logEffect.Parameters.GetParameter<DamageLogItem>(LogKey.Damage);
                BattleHintHelper.ShowDamageHint(attacker.transform, damageItem.Amount);
                attacker.ApplyDamage(damageItem.Amount);
            }

            if (effectName.IsHealAttacker())
            {
                var healItem = logEffect.Parameters.GetParameter<HealLogItem>(LogKey.Heal);
                HealAttacker(healItem.Amount);
            }
        }
    }

    private void LogAppliedDamage(BattleSoldierView victim, ShotDamage damage)
    {
        // The mortal marker is an empty string when the damage is not mortal.
        string message = string.Format("{0} hit {1}. Damage: {2} {3}, effect count: {4}, health before hit: {5}",
            attackInfo.WeaponName,
            victim.Identity,
            damage.Amount,
            damage.IsMortal ? "IS MORTAL" : string.Empty,
            damage.Effects.Count(),
            victim.Health);
        Logger.Log(message, "BULLET_LAUNCHER");
    }

    /// <summary>
    /// Temporal debug feature, for resolving unknown cases of issues,
    /// log all related info, and can't figure out why happend. 
    /// </summary>
    private void ArgumenExceptionBugTempDebug(BattleSoldierView victim, ShotDamage damage)
    {
        // Reached only for a victim already dead. If the damage was not marked mortal, the battle
        // wave info is serialized to JSON and logged as an error together with the seed and the
        // simulation info.
        if (!damage.IsMortal)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings()
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                ContractResolver = CanWritePropertiesOnlyResolver.Instance,
                ConstructorHandling = Newtonsoft.Json.ConstructorHandling.AllowNonPublicDefaultConstructor
            };

            var serializer = new JSONSerializer(settings);

            // This direct cast throws InvalidCastException if the current location is not a
            // BattleLocation.
            var battleLocation = (BattleLocation)GameContext.Game.CurrentLocation;
            string json = serializer.Serialize(battleLocation.Battle.CurrentSimulationInfo.BattleWaveInfo);
            Logger.LogError(string.Format("{0} Non-mortal hit killed target {1} at position {2}. \nBattleInfo: \n{3}; \nseed: {4},\nActions: \n {5}",
                attackInfo, victim.Identity, victim.PositionOnGrid, json, battleLocation.Battle.CurrentSimulationInfo.Seed,
                battleLocation.Battle.CurrentSimulationInfo.ToString()), "UNGROUPED");
        }
    }

    private void LaunchSuffers(BattleSoldierView victim, ShotDamage damage)
    {
        // A dead victim plays its death here. A living victim plays the throw-back suffer only
        // when ThrowSoldierAction is not knocking it back in parallel.
        if (!victim.IsAlive)
        {
            KillVictim(victim, damage);
            ArgumenExceptionBugTempDebug(victim, damage);
        }
        else if (!damage.IsThrowDamagedSoldier)
        {
            ThrowBackVictim(victim, damage);
        }

        // The attacker can die from the attacker-damage effects applied in the step before this
        // one.
        if (!attacker.IsAlive)
        {
            KillAttacker(damage);
        }
    }

    private void KillVictim(BattleSoldierView victim, ShotDamage damage)
    {
        // Matches an attacker-damage effect whose damage item was mortal to the attacker.
        Func<DamageEffectLog, bool> predicate = (effect =>
            effect.Name.IsDamageAttacker() && effect.Parameters.GetParameter<DamageLogItem>(LogKey.Damage).IsMortal);
        DamageEffectLog lastAttackToFatal = damage.Effects.FirstOrDefault(predicate);

        victim.ShowSufferingEffect(attackInfo.WeaponName);

        // The special fatal animation needs four things at once: the attack has one, the damage is
        // mortal and critical, and the same damage did not also kill the attacker.
        if (SoldierAnimationUtils.HasFatalSufferAnimation(attackInfo) && damage.IsMortal && damage.IsCritical && lastAttackToFatal == null)
        {
            victim.SufferFromFatalAttack(attackInfo);
        }
        else
        {
            victim.SufferingDeath(attackInfo, damage.IsCritical);
        }

        grid.RemoveSoldier(victim, false);
    }

    private void ThrowBackVictim(BattleSoldierView victim, ShotDamage damage)
    {
        victim.ShowSufferingEffect(attackInfo.WeaponName);
        victim.AnimatedSoldier.Suffer(attackInfo, damage.IsCritical);
    }

    private void KillAttacker(ShotDamage damage)
    {
        // Removed only if the grid still returns the attacker as alive. Each damage of one shot
        // reaches KillAttacker once the attacker is dead.
        if (grid.GetAliveSoldier(attacker.Identity))
        {
            grid.RemoveSoldier(attacker, false);
        }

        PlayAttackerDeathEffect(damage);
    }

    private void PlayAttackerDeathEffect(ShotDamage damage)
    {
        Func<DamageEffectLog, bool> predicate = (effect =>
            effect.Name.IsDamageAttacker() && effect.Parameters.GetParameter<DamageLogItem>(LogKey.Damage).IsMortal);
        DamageEffectLog damageEffectLog = damage.Effects.FirstOrDefault(predicate);
        // Only the damage holding the mortal attacker-damage effect plays the attacker's death;
        // other damages of the same shot skip it.
        if (damageEffectLog != null)
        {
            // Uses the -1 weapon value with the shot's attack type, so the death animation is not
            // tied to the weapon.
            var customAttackInfo = new WeaponAttackInfo((WeaponName)(-1), attackInfo.AttackType);
            attacker.AnimatedSoldier.SufferingDeath(customAttackInfo, damageEffectLog.Name, false);
        }
    }

    private void TryLaunchSlowMotion(ShotDamage damage)
    {
        if (damage.IsLounchSlowMotion)
        {
            LaunchSlowMotion();
        }
    }

    private void LaunchSlowMotion()
    {
        const float effectTimeSpeedScale = 0.2f;
        const float toSlowTime = 0.15f;
        const float toNormalSpeedTime = 0.08f;
        const float midleSpeedPause = .2f;
        // Arguments go in the order scale 0.2, then 0.15, 0.2 and 0.08, which is not the order the
        // constants are declared in.
        PersistentGenericSingleton<TimeScaleController>.Instance.PlaySlowMotionPeriod(effectTimeSpeedScale, toSlowTime, midleSpeedPause, toNormalSpeedTime);
    }

    private void HealAttacker(int healAmount)
    {
        // Zero or negative heal amounts are ignored.
        if (healAmount > 0)
        {
            attacker.Heal(healAmount);
        }
    }

    private void ApplyPostEffects(ShotDamage damage)
    {
        // Victim post effects are applied before the attacker's.
        IEnumerable<AnimatedSoldierEffect> victimEffects = GetVictimEffects(damage);
        foreach (AnimatedSoldierEffect effect in victimEffects)
        {
            effect.Apply();
        }

        IEnumerable<AnimatedSoldierEffect> attackerPostEffects = GetAttackerEffects(damage);
        foreach (AnimatedSoldierEffect effect in attackerPostEffects)
        {
            effect.Apply();
        }
    }

    private IEnumerable<AnimatedSoldierEffect> GetVictimEffects(ShotDamage damage)
    {
        // This runs after LaunchSuffers, so the alive flag reflects whether the grid still returns
        // the victim at that point.
        BattleSoldierView soldierView = grid.GetAliveSoldier(damage.DamagedSoldier);
        bool isAlive = soldierView != null;
        return damage.GetVictimPostEffects(isAlive);
    }

    private IEnumerable<AnimatedSoldierEffect> GetAttackerEffects(ShotDamage damage)
    {
        // The attacker's state comes from the view's IsAlive, not from a grid lookup.
        return damage.GetAttackerPostEffect(attacker.IsAlive);
    }

    private void OnCompleteActionsExecution()
    {
        // Both events fire only after every damage step has finished, with ImpactFinished first.
        OnImpactFinished();
        OnVisualizationFinished();
    }

    private void OnImpactFinished()
    {
        // Copying to a local keeps the null check and the call on the same delegate if a
        // subscriber leaves in between.
        var handler = this.ImpactFinished;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnVisualizationFinished()
    {
        var handler = this.VisualizationFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
