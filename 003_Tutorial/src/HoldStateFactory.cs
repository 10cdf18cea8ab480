/// <summary>
/// Decides, from an animator controller name and a trigger, whether a hold state is needed, and
/// picks which hold trigger applies. IsNeedHoldState matches the trigger's hash against
/// per-controller lists of state, locomotion and action triggers. GetHoldStateParameterInfo returns
/// HoldStateId for locomotion or state triggers and HoldStateActionsId otherwise.
/// </summary>
public class HoldStateFactory
{
    public static bool IsNeedHoldState(string animControllerName, MecanimParameter parameter)
    {
        // Every comparison below uses this hash; the parameter itself only goes to the
        // IsMotionTrigger and IsSufferTrigger helpers.
        int hash = parameter.Hash;

        // The fatal-knife kill and burning triggers need a hold for every controller name except
        // UnoccupiedSoldier, BareHands and Grenade, which return false before this flag is
        // combined; names missing from the switch get only this flag.
        bool forSolid = hash == MecanimConstants.StateTriggers.KilledWithFatalKnifeId
                        || hash == MecanimConstants.SolidActionTriggers.BurningId;

        bool isNeedHoldState = false;

        // Computed once up front because most cases count any motion trigger as needing a hold.
        bool isMotion = MecanimConstants.LocomotionsTriggers.IsMotionTrigger(parameter);

        switch (animControllerName)
        {
            // These three never hold, not even for fatal-knife or burning triggers, since they
            // return before forSolid is used.
            case "UnoccupiedSoldier":
            case "BareHands":
            case "Grenade":
                return false;
            // Pistol and DreddGun hold only for weakness and stun; motions and suffer actions do
            // not hold.
            case "Pistol":
            case "DreddGun":
                isNeedHoldState = hash == MecanimConstants.StateTriggers.WeaknessId
                                  || hash == MecanimConstants.StateTriggers.StunId;
                break;
            case "Quadrocopter":
                // stateAndMotions and forActions are declared in this case and reused by later
                // cases, which share the switch's scope. Quadrocopter holds for motions, nervous,
                // weakness, stun, defenseless and body-top suffer triggers, but not for lie.
                bool stateAndMotions = isMotion
                               || hash == MecanimConstants.StateTriggers.NervousId
                               || hash == MecanimConstants.StateTriggers.WeaknessId
                               || hash == MecanimConstants.StateTriggers.StunId;

                bool forActions = hash == MecanimConstants.SolidActionTriggers.DefenselessId
                                     || MecanimConstants.BodyTopActionTriggers.IsSufferTrigger(parameter);

                isNeedHoldState = forActions || stateAndMotions;

                break;
            case "AssaultRifle":
            case "AK47":
            case "F2000":
            case "M14":
            case "ShotgunM1":
            case "ShotgunM2":
            case "ShotgunM3":
            case "DAO12":
            case "HookShotgun":
                // Rifles and shotguns add lie to the Quadrocopter state list, and the grenade,
                // bazooka and hands suffer actions to its action list.
                stateAndMotions = (hash == MecanimConstants.StateTriggers.NervousId
                                   || hash == MecanimConstants.StateTriggers.WeaknessId
                                   || hash == MecanimConstants.StateTriggers.StunId
                                   || hash == MecanimConstants.StateTriggers.LieId
                                   || isMotion);
                forActions = (hash == MecanimConstants.SolidActionTriggers.DefenselessId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromGrenadeId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromBazookaId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromHandsId
                                     || MecanimConstants.BodyTopActionTriggers.IsSufferTrigger(parameter));

                isNeedHoldState = forActions || stateAndMotions;

                break;
            case "Maxim":
            case "Minigun":
                // Maxim and Minigun extend the rifle lists with victory and knockback.
                stateAndMotions = (hash == MecanimConstants.StateTriggers.NervousId
                                   || hash == MecanimConstants.StateTriggers.WeaknessId
                                   || hash == MecanimConstants.StateTriggers.StunId
                                   || hash == MecanimConstants.StateTriggers.VictoryId
                                   || hash == MecanimConstants.StateTriggers.LieId
                                   || isMotion);
                forActions = (hash == MecanimConstants.SolidActionTriggers.DefenselessId
                                               || hash == MecanimConstants.SolidActionTriggers.SufferFromGrenadeId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromBazookaId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromHandsId
                                     || MecanimConstants.BodyTopActionTriggers.IsSufferTrigger(parameter)
                                               || hash == MecanimConstants.SolidActionTriggers.KnockbackId);

                isNeedHoldState = forActions || stateAndMotions;

                break;
            case "LaserRifle":
            case "SniperRifle":
            case "L96":
            case "Guitar":
            case "RocketLauncher":
            case "RocketLauncherM202":
            case "Javelin":
            case "TwinSniperRifle":
                // The widest lists: the Maxim and Minigun set plus dead and energetic drinking.
                stateAndMotions = (hash == MecanimConstants.StateTriggers.NervousId
                                   || hash == MecanimConstants.StateTriggers.WeaknessId
                                   || hash == MecanimConstants.StateTriggers.StunId
                                   || hash == MecanimConstants.StateTriggers.LieId
                                   || hash == MecanimConstants.StateTriggers.VictoryId
                                   || hash == MecanimConstants.StateTriggers.DeadId
                                   || isMotion);
                forActions = (hash == MecanimConstants.SolidActionTriggers.DefenselessId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromGrenadeId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromBazookaId
                                    || hash == MecanimConstants.SolidActionTriggers.KnockbackId
                                     || hash == MecanimConstants.SolidActionTriggers.SufferFromHandsId
                                     || hash == MecanimConstants.BodyTopActionTriggers.EnergeticDrinkingId
                                     || MecanimConstants.BodyTopActionTriggers.IsSufferTrigger(parameter));

                isNeedHoldState = forActions || stateAndMotions;

                break;
            case "Knife":
            case "BrassKnuckle":
                // Knife and BrassKnuckle hold for exactly the rifle state list, motions included,
                // but for no action trigger.
                isNeedHoldState = (hash == MecanimConstants.StateTriggers.NervousId
                                   || hash == MecanimConstants.StateTriggers.WeaknessId
                                   || hash == MecanimConstants.StateTriggers.StunId
                                   || hash == MecanimConstants.StateTriggers.LieId
                                   || isMotion);
                break;
            case "Katana":
                // Katana uses the Knife list without motions.
                isNeedHoldState = hash == MecanimConstants.StateTriggers.NervousId
                                  || hash == MecanimConstants.StateTriggers.WeaknessId
                                  || hash == MecanimConstants.StateTriggers.StunId
                                  || hash == MecanimConstants.StateTriggers.LieId;
                break;
        }

        // E.g. Katana with the burning trigger: isNeedHoldState is false but forSolid is true, so
        // the result is true.
        return forSolid || isNeedHoldState;
    }

    public static MecanimParameter GetHoldStateParameterInfo(MecanimParameter parameter)
    {
        // Motion and state triggers map to HoldStateId; everything else, such as action triggers,
        // maps to HoldStateActionsId.
        bool forLocomotionAndState = MecanimConstants.LocomotionsTriggers.IsMotionTrigger(parameter)
                                     || MecanimConstants.StateTriggers.IsStateTrigger(parameter);
        return forLocomotionAndState
                   ? MecanimConstants.HoldStateTriggers.HoldStateId
                   : MecanimConstants.HoldStateTriggers.HoldStateActionsId;
    }
}
