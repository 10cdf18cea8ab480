/*
 * Turns each simulation ActionLog entry into a BattleAction that can be played back on the battle
 * grid. CreateAction is the public entry point: CreateBattleAction switches on the log's
 * ActionName and either builds the action inline or hands the log to a helper. Each helper reads
 * typed values from log.Parameters under specific LogKey entries and passes them to the action's
 * constructor. The factory's only state is the grid and battle given to its constructor, and every
 * action it creates gets that same grid. Weapon and grenade logs with an unrecognized weapon are
 * logged as errors and replaced with a fixed fallback attack, and any action name without a case
 * gets an EmptyAction, so every log still yields an action.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Creates <see cref="BattleAction"/> based on the received <see cref="ActionLog"/>.
/// </summary>
public sealed class BattleActionsFactory
{
    /// <summary>
    /// Every action this factory creates is built with this grid, so each created action works with
    /// the same grid instance.
    /// </summary>
    private readonly Grid grid;
    /// <summary>
    /// Only the RefillActionPointsFinished case reads this field; no other action receives the
    /// battle.
    /// </summary>
    private readonly Battle battle;

    /// <summary>
    /// Initializes a new instance of the <see cref="BattleActionsFactory"/> class.
    /// </summary>
    /// <param name="battleGrid">The grid where battle takes place.</param>
    /// <param name="battle">The battle.</param>
    public BattleActionsFactory(Grid battleGrid, Battle battle)
    {
        this.grid = battleGrid;
        this.battle = battle;
    }

    /// <summary>
    /// Creates an instance of the <see cref="BattleAction"/> based on a log.
    /// </summary>
    /// <param name="log">The action log.</param>
    /// <returns>An instance of the <see cref="BattleAction"/>.</returns>
    public IExecutable CreateAction(ActionLog log)
    {
        // Every created action gets the log's string form as DebugInfo, so a played-back action
        // can be traced to the log entry that produced it.
        var action = CreateBattleAction(log);
        action.DebugInfo = log.ToString();
        
        return action;
    }

    private BattleAction CreateBattleAction(ActionLog log)
    {
        BattleAction action;
        // Each case maps one ActionName to one concrete action type. Some names share a builder
        // and differ only in the arguments they pass, and names with no case fall to the default.
        switch (log.ActionName)
        {
            case ActionName.Move:
                action = CreateMoveAction(log);
                break;
            case ActionName.WeaponAttack:
                // WeaponAttack and UnderBarrelHookAttack use the same builder; only the attack
                // type differs (Primary here, Secondary for the hook attack). For example, a
                // Sniper log yields a DistantAttackCompositeAction either way, carrying Primary or
                // Secondary respectively.
                action = CreateWeaponBattleAction(log, WeaponAttackType.Primary);
                break;
            case ActionName.GrenadeAttack:
                action = CreateGrenadeBattleAction(log, WeaponAttackType.Primary);
                break;
            case ActionName.UnderBarrelHookAttack:
                action = CreateWeaponBattleAction(log, WeaponAttackType.Secondary);
                break;
            case ActionName.BareHandsAttack:
                action = CreateBareHandsAction(log);
                break;
            case ActionName.WeaponReload:
                // Reload needs nothing from log.Parameters; the soldier id and action points come
                // straight from the log.
                action = new ReloadAction(log.SoldierId, log.SoldierActionPoints, grid, log.ActionName);
                break;
            case ActionName.ChangeWeaponToSwitch:
                // Unlike ChangeWeaponToPunch and WeaponChange, this case does not read
                // LogKey.Weapon; it passes the fixed value (WeaponName)(-1) as the weapon.
                action = new ChangeWeaponAction(log.SoldierId, log.SoldierActionPoints, grid, (WeaponName)(-1), log.ActionName);
                break;
            case ActionName.ChangeWeaponToPunch:
            // ChangeWeaponToPunch falls through to this case, so both names read the target weapon
            // from LogKey.Weapon.
            case ActionName.WeaponChange:
                action = CreateChangeWeaponAction(log);
                break;
            case ActionName.Regeneration:
                action = CreateRegenerationAction(log);
                break;
            // The amount is read from LogKey.Heal as a plain int, unlike Regeneration, which reads
            // a HealLogItem from LogKey.HealItem.
            case ActionName.Rich:
                action = CreateRichAction(log);
                break;
            case ActionName.Burning:
                // The Burning name maps to removing the Burning effect, while Burning_start builds
                // the damage-dealing BurningAction. The Discard* cases and Radioactive_stop below
                // follow the same pattern, each with its own EffectType.
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.Burning);
                break;
            case ActionName.DiscardHolyFire:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.HolyFire);
                break;
            case ActionName.DiscardDeafen:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.Deafen);
                break;
            case ActionName.DiscardBleeding:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.Bleeding);
                break;
            case ActionName.DiscardInvisibility:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.Invisibility);
                break;
            case ActionName.DiscardProvocation:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.Provocation);
                break;
            case ActionName.DiscardAnEyeForAnEye:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.AnEyeForAnEye);
                break;
            case ActionName.Radioactive_stop:
                action = new DiscardEffectAction(grid, log.ActionName, log.SoldierId, EffectType.Radioactive);
                break;
            case ActionName.Burning_start:
                // Reads a DamageLogItem from LogKey.DamageItem; Bleeding and Poison use the same
                // key.
                action = CreateBurningAction(log);
                break;
            case ActionName.Bleeding:
                action = CreateBleedingAction(log);
                break;
            case ActionName.HolyFire:
                // HolyFire is played back with RegenerationAction, reading the same HealItem key
                // and Amount as the Regeneration case.
                action = CreateHolyFireAction(log);
                break;
            case ActionName.Teleportation:
                action = CreateTeleportationAction(log);
                break;
            case ActionName.MoleHoles:
                action = CreateMoleHolesAction(log);
                break;
            case ActionName.AirStrike:
                action = CreateAirStrikeAction(log);
                break;
            case ActionName.StartRound:
                // Round start carries no per-soldier data, so only the grid is passed.
                action = new RoundStartedAction(grid);
                break;
            case ActionName.ExperienceChanged:
                action = CreateExperienceChangedAction(log);
                break;
            case ActionName.Provocation:
                // The action name is passed as the literal ActionName.Provocation rather than
                // log.ActionName; in this case the two are equal.
                action = new ProvocationAction(log.SoldierId, grid, ActionName.Provocation);
                break;
            case ActionName.DervishDance:
                action = CreateDervishDanceAction(log);
                break;
            case ActionName.Poison:
                action = CreatePoisonAction(log);
                break;
            case ActionName.HookWeaponShoot:
                action = CreateHookAttackAction(log);
                break;
            case ActionName.Motorcycle:
                action = CreateMotorbikeMoveAction(log);
                break;
            case ActionName.RefillActionPoints:
                action = new RefillActionPointsAction(log.SoldierId, log.SoldierActionPoints, grid, ActionName.RefillActionPoints);
                break;
            case ActionName.RefillActionPointsFinished:
                // Only this action receives the battle field, alongside the grid.
                action = new RefillActionPointsFinishedAction(grid, battle, ActionName.RefillActionPointsFinished);
                break;
            case ActionName.Buff:
            case ActionName.DiscardBuff:
            case ActionName.NewBuffIncreaseStatistics:
            case ActionName.NewBuffDecreaseStatistics:
            case ActionName.DiscardStatic:
            case ActionName.RemoveBadBuff:
                // All six buff-related names are resolved by a second switch in CreateBuffActions,
                // which decides between applying a list of impacts and discarding a single one.
                action = CreateBuffActions(log);
                break;
            default:
                // Unknown names still produce an action that carries the log's name, so callers
                // never receive null from CreateAction.
                action = new EmptyAction(grid, log.ActionName);
                break;
        }

        return action;
    }

    private BattleAction CreateMoveAction(ActionLog log)
    {
        // The position passed to MoveAction as its destination is read from the LogKey.From entry.
        var to = log.Parameters.GetParameter<Position>(LogKey.From);
        return new MoveAction(log.SoldierId, log.SoldierActionPoints, grid, to, 0f, log.ActionName, true);
    }

    private BattleAction CreateBareHandsAction(ActionLog log)
    {
        var targetIdentity = log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target);
        var damage = log.Parameters.GetParameter<DamageLog>(LogKey.Damage);
        var from = log.Parameters.GetParameter<Position>(LogKey.From);
        var to = log.Parameters.GetParameter<Position>(LogKey.ShootingTo);
        // Bare-hands attacks reuse the melee composite with the fixed weapon value
        // (WeaponName)(-1) and Primary attack type, and read the melee positions from LogKey.From
        // and LogKey.ShootingTo.
        return new MeleeAttackCompositeAction(log.SoldierId, log.SoldierActionPoints, grid, targetIdentity, from, to,
                                              damage, log.ActionName, (WeaponName)(-1), WeaponAttackType.Primary);
    }

    private BattleAction CreateChangeWeaponAction(ActionLog log)
    {
        var weaponName = log.Parameters.GetParameter<WeaponName>(LogKey.Weapon);
        return new ChangeWeaponAction(log.SoldierId, log.SoldierActionPoints, grid, weaponName, log.ActionName);
    }

    private BattleAction CreateRegenerationAction(ActionLog log)
    {
        var healLog = log.Parameters.GetParameter<HealLogItem>(LogKey.HealItem);
        // Only the Amount of the HealLogItem is forwarded; the rest of the item is not used.
        return new RegenerationAction(log.SoldierId, grid, log.ActionName, healLog.Amount);
    }

    private BattleAction CreateRichAction(ActionLog log)
    {
        var richValue = log.Parameters.GetParameter<int>(LogKey.Heal);
        return new RichEffectVisualizationAction(log.SoldierId, grid, log.ActionName, richValue);
    }

    private BattleAction CreateBurningAction(ActionLog log)
    {
        var damageItem = log.Parameters.GetParameter<DamageLogItem>(LogKey.DamageItem);
        // The name is the literal Burning_start, which matches log.ActionName because
        // CreateBattleAction calls this only for that name.
        return new BurningAction(log.SoldierId, grid, ActionName.Burning_start, damageItem);
    }

    private BattleAction CreateBleedingAction(ActionLog log)
    {
        var damageItem = log.Parameters.GetParameter<DamageLogItem>(LogKey.DamageItem);
        return new BleedingAction(log.SoldierId, grid, ActionName.Bleeding, damageItem);
    }

    private BattleAction CreateHolyFireAction(ActionLog log)
    {
        var healLog = log.Parameters.GetParameter<HealLogItem>(LogKey.HealItem);
        return new RegenerationAction(log.SoldierId, grid, log.ActionName, healLog.Amount);
    }

    private BattleAction CreateTeleportationAction(ActionLog log)
    {
        var from = log.Parameters.GetParameter<Position>(LogKey.From);
        var to = log.Parameters.GetParameter<Position>(LogKey.ShootingTo);
        // The destination grid position is converted into a scene position with
        // grid.GetCellPosition before it is passed, while the source stays a grid Position.
        // Vector3.zero fills the argument between them.
        return new TeleportationAction(log.SoldierId, log.SoldierActionPoints, grid, ActionName.Teleportation, from, Vector3.zero, grid.GetCellPosition(to));
    }
    
    private BattleAction CreateMoleHolesAction(ActionLog log)
    {
        var from = log.Parameters.GetParameter<Position>(LogKey.From);
        var to = log.Parameters.GetParameter<Position>(LogKey.ShootingTo);
        // Same parameter reads and conversion as teleportation, and the action is built with
        // ActionName.Teleportation rather than ActionName.MoleHoles.
        return new MoleHolesAction(log.SoldierId, log.SoldierActionPoints, grid, ActionName.Teleportation, from, Vector3.zero, grid.GetCellPosition(to));
    }

    private BattleAction CreateAirStrikeAction(ActionLog log)
    {
        var targetIdentity = log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target);
        var damageLog = log.Parameters.GetParameter<DamageLog>(LogKey.Damage);
        return new AirStrikeAction(log.SoldierId, log.SoldierActionPoints, grid, ActionName.AirStrike, damageLog, targetIdentity);
    }

    private BattleAction CreateExperienceChangedAction(ActionLog log)
    {
        var experience = log.Parameters.GetParameter<int>(LogKey.InstantaneousExperience);
        // The experience value is read as a plain int from LogKey.InstantaneousExperience.
        return new ShowExperienceIncreaseAction(log.SoldierId, grid, ActionName.ExperienceChanged, experience);
    }

    private BattleAction CreateHookAttackAction(ActionLog log)
    {
        var targetIdentity = log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target);
        var damageLog = log.Parameters.GetParameter<DamageLog>(LogKey.Damage);
        // The hook attack is built with ActionName.AirStrike as its action name.
        return new UnderBarrelHookAttackAction(log.SoldierId, log.SoldierActionPoints, grid, ActionName.AirStrike, damageLog, targetIdentity);
    }

    private BattleAction CreateMotorbikeMoveAction(ActionLog log)
    {
        var to = log.Parameters.GetParameter<Position>(LogKey.From);
        // As in CreateMoveAction, the destination is read from LogKey.From.
        return new MotorbikeMoveAction(log.SoldierId, log.SoldierActionPoints, grid, ActionName.Motorcycle, to);
    }

    private BattleAction CreatePoisonAction(ActionLog log)
    {
        var damageLog = log.Parameters.GetParameter<DamageLogItem>(LogKey.DamageItem);
        // The poison action is tagged with ActionName.Bleeding.
        return new PoisonAction(log.SoldierId, grid, ActionName.Bleeding, damageLog);
    }

    private BattleAction CreateDervishDanceAction(ActionLog log)
    {
        var weapon = log.Parameters.GetParameter<WeaponName>(LogKey.Weapon);
        var targetId = log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target);
        var damage = log.Parameters.GetParameter<DamageLog>(LogKey.Damage);
        // Unlike the composite attacks, this builds a single MeleeAttackAction. It resolves the
        // target view itself through grid.GetAliveSoldier and always uses the Secondary attack
        // type with the logged weapon.
        var target = grid.GetAliveSoldier(targetId);
        var attackInfo = new WeaponAttackInfo(weapon, WeaponAttackType.Secondary);
        // The impacts factory takes the hit-effects and audio managers from their singleton
        // Instance properties, so those instances are read when the action is created.
        var impactsFactory = new HitImpactsFactory(grid, attackInfo, Singleton<HitEffectsManager>.Instance, PersistentGenericSingleton<AudioController>.Instance);

        return new MeleeAttackAction(
            log.SoldierId,
            log.SoldierActionPoints,
            grid,
            log.ActionName,
            target,
            damage,
            impactsFactory,
            WeaponAttackType.Secondary);
    }

    /// <summary>
    /// The weapon read from the log chooses between melee and ranged playback. Only the five melee
    /// weapons need LogKey.From and LogKey.ShootingTo positions; ranged weapons need just the
    /// target and the damage.
    /// </summary>
    private BattleAction CreateWeaponBattleAction(ActionLog log, WeaponAttackType attackType)
    {
        BattleAction action;
        var actorIdentity = log.SoldierId;
        int actorActionPoints = log.SoldierActionPoints;
        var weapon = log.Parameters.GetParameter<WeaponName>(LogKey.Weapon);
        var targetIdentity = log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target);
        var damageLog = log.Parameters.GetParameter<DamageLog>(LogKey.Damage);

        switch (weapon)
        {
            case WeaponName.MeleeBlade:
            case WeaponName.MeleeKatana:
            case WeaponName.MeleeKukri:
            case WeaponName.MeleeBrassKnukles:
            case WeaponName.MeleeSpear:
                var from = log.Parameters.GetParameter<Position>(LogKey.From);
                var to = log.Parameters.GetParameter<Position>(LogKey.ShootingTo);
                // The attack type from the caller is kept, so an UnderBarrelHookAttack with a
                // melee weapon becomes a Secondary melee composite.
                action = new MeleeAttackCompositeAction(actorIdentity, actorActionPoints, grid, targetIdentity, from, to,
                                                        damageLog, log.ActionName, weapon, attackType);
                break;
            case WeaponName.AssaultAK47:
            case WeaponName.AksuAlfa:
            case WeaponName.MachineMinigun:
            case WeaponName.Vintorez:
            case WeaponName.CC_MK23:
            case WeaponName.ColtLW:
            case WeaponName.LrsParasniperShotgun:
            case WeaponName.ArmyPistol:             
            case WeaponName.LauncherSingleRocket:
            case WeaponName.GreenLaser:
            case WeaponName.RedLaser:
            case WeaponName.BlueLaser:
            case WeaponName.GreenMachinegunLaser:
            case WeaponName.RedMachinegunLaser:
            case WeaponName.BlueMachinegunLaser:
            case WeaponName.LightMachinegun:
            case WeaponName.MachinePistol:
            case WeaponName.Mp5K:
            case WeaponName.Crossbow:
            case WeaponName.MossbergCombatShotgun:
            case WeaponName.Pistol:
            case WeaponName.Remington870Shotgun:
            case WeaponName.Revolver:
            case WeaponName.ShotgunSimple:
            case WeaponName.Sniper:
            case WeaponName.Verner:
            case WeaponName.VernerDual:
            case WeaponName.AKser:
            case WeaponName.Ak74U:
            case WeaponName.Ak74BSO:
            case WeaponName.DsaBur:
            case WeaponName.G3A3:
            case WeaponName.Arbalet:
            case WeaponName.AS_Val:
            case WeaponName.Assault1:
            case WeaponName.Assault2:
            case WeaponName.Assault3:
            case WeaponName.Assault4:
            case WeaponName.Assault5:
                action = new DistantAttackCompositeAction(actorIdentity, actorActionPoints, grid, targetIdentity,
                                                            damageLog, log.ActionName, weapon, attackType);
                break;
            default:
                // For a weapon in neither list, the error is logged and the attack is still played
                // as a ranged AssaultAK47 Primary attack. The caller's attackType is dropped, so
                // an unlisted weapon on an UnderBarrelHookAttack log also comes out as Primary.
                Logger.LogError(string.Format("Can't create weapon action with this type '{0}'", log.Parameters.GetParameter<WeaponName>(LogKey.Weapon)), "BATTLE");
                action = new DistantAttackCompositeAction(actorIdentity, actorActionPoints, grid, targetIdentity,
                                                            damageLog, log.ActionName, WeaponName.AssaultAK47, WeaponAttackType.Primary);
                break;
        }

        return action;
    }

    private BattleAction CreateGrenadeBattleAction(ActionLog log, WeaponAttackType attackType)
    {
        BattleAction action;
        var actorIdentity = log.SoldierId;
        var actorActionPoints = log.SoldierActionPoints;
        // Two weapon values are read: LogKey.ModifiedThrowingType selects the grenade kind and
        // drives the switch, and LogKey.Weapon is forwarded separately as action_weapon.
        var weapon = log.Parameters.GetParameter<WeaponName>(LogKey.ModifiedThrowingType);
        var action_weapon = log.Parameters.GetParameter<WeaponName>(LogKey.Weapon);
        var targetIdentity = log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target);
        var damageLog = log.Parameters.GetParameter<DamageLog>(LogKey.Damage);

        switch (weapon)
        {
            case WeaponName.GrenadeLemon:
            case WeaponName.GrenadeCluster:
            case WeaponName.GrenadeSmoke:
            case WeaponName.GrenadeStunning:
            case WeaponName.GrenadeWhite:
                action = new GrenadeAttackCompositeAction(actorIdentity, actorActionPoints, grid, targetIdentity,
                                                            damageLog, log.ActionName, weapon, action_weapon, attackType);
                break;
            default:
                Logger.LogError(string.Format("Can't create weapon action with this type '{0}'", log.Parameters.GetParameter<WeaponName>(LogKey.Weapon)), "BATTLE");
                // An unlisted throwing type is logged and falls back to a
                // DistantAttackCompositeAction with GrenadeLemon and Primary, not to a
                // GrenadeAttackCompositeAction, and action_weapon is not passed.
                action = new DistantAttackCompositeAction(actorIdentity, actorActionPoints, grid, targetIdentity,
                                                            damageLog, log.ActionName, WeaponName.GrenadeLemon, WeaponAttackType.Primary);
                break;
        }

        return action;
    }

    private BattleAction CreateBuffActions(ActionLog log)
    {
        BattleAction action;

        switch (log.ActionName)
        {
            case ActionName.Buff:
            case ActionName.NewBuffIncreaseStatistics:
            case ActionName.NewBuffDecreaseStatistics:
            case ActionName.DiscardStatic:
            case ActionName.RemoveBadBuff:
                // These five names all carry a SoldierBuffStatImpactList under
                // LogKey.SoldiersBuffImpacts. ApplyBuffAction gets no soldier id, so the affected
                // soldiers come from that list.
                var buffStatImpactList = log.Parameters.GetParameter<SoldierBuffStatImpactList>(LogKey.SoldiersBuffImpacts);
                action = new ApplyBuffAction(grid, log.ActionName, buffStatImpactList);
                break;
            case ActionName.DiscardBuff:
                // DiscardBuff carries one BuffStatImpact under LogKey.BuffImpact and is tied to
                // the log's own soldier.
                var buffStatImpact = log.Parameters.GetParameter<BuffStatImpact>(LogKey.BuffImpact);
                action = new DiscardBuffAction(grid, log.ActionName, log.SoldierId, buffStatImpact);
                break;
            default:
                // CreateBattleAction sends only the six buff names here, so this default is
                // reached only if the method is called with some other name.
                action = new EmptyAction(grid, log.ActionName);
                break;
        }

        return action;
    }
}
