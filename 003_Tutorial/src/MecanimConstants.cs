/*
 * Holds the parameters of the soldiers' animator controllers as shared static MecanimParameter
 * objects, grouped by what they drive, each group built once on its first use. The three
 * membership tests compare hashes rather than references, so a parameter built elsewhere from the
 * same name still matches. A parameter outside a test's own list gives false, whatever its group.
 */
using System.Linq;

/// <summary>
/// The parameters of the soldiers' animator controllers, by group: triggers of whole-body actions,
/// of upper-body actions, of lasting states and of locomotion, the triggers that hold a state
/// through an action, the float parameters and the attack curve. A state that a trigger leads to
/// has the trigger's name.
/// </summary>
public static class MecanimConstants
{
    /// <summary>
    /// None of these whole-body triggers is in any of the three membership tests below, so each
    /// test gives false for every trigger here.
    /// </summary>
    public static class SolidActionTriggers
    {
        public static readonly MecanimParameter BurningId = new MecanimParameter("Burning");
        public static readonly MecanimParameter DefenselessId = new MecanimParameter("Defenseless");
        public static readonly MecanimParameter FatalAttackId = new MecanimParameter("FatalAttack");
        public static readonly MecanimParameter InstantKarmaId = new MecanimParameter("InstantKarma");
        public static readonly MecanimParameter KnockbackId = new MecanimParameter("Knockback");
        public static readonly MecanimParameter LevelUpId = new MecanimParameter("LevelUp");
        public static readonly MecanimParameter ProvokeId = new MecanimParameter("Provoke");
        public static readonly MecanimParameter SufferFromBazookaId = new MecanimParameter("SufferFromBazooka");
        public static readonly MecanimParameter SufferFromGrenadeId = new MecanimParameter("SufferFromGrenade");
        public static readonly MecanimParameter SufferFromHandsId = new MecanimParameter("SufferFromHands");
        public static readonly MecanimParameter SufferFromHookId = new MecanimParameter("SufferFromHook");
        public static readonly MecanimParameter TeleportationInId = new MecanimParameter("TeleportationIn");
        public static readonly MecanimParameter TeleportationOutId = new MecanimParameter("TeleportationOut");
    }

    public static class BodyTopActionTriggers
    {
        public static readonly MecanimParameter AttackId = new MecanimParameter("Attack");
        public static readonly MecanimParameter Attack2Id = new MecanimParameter("Attack2");
        public static readonly MecanimParameter SecondaryAttackId = new MecanimParameter("SecondaryAttack");
        public static readonly MecanimParameter ReloadId = new MecanimParameter("Reload");
        public static readonly MecanimParameter EnergeticDrinkingId = new MecanimParameter("EnergeticDrinking");
        public static readonly MecanimParameter SufferFromWeapon1Id = new MecanimParameter("SufferFromWeapon1");
        public static readonly MecanimParameter SufferFromWeapon2Id = new MecanimParameter("SufferFromWeapon2");

        /// <summary>
        /// True for exactly the two weapon-suffer triggers; the hands, hook, bazooka and grenade
        /// suffer triggers sit in SolidActionTriggers and give false here, as does AttackId.
        /// </summary>
        public static bool IsSufferTrigger(MecanimParameter parameter)
        {
            return parameter.Hash == SufferFromWeapon1Id.Hash || parameter.Hash == SufferFromWeapon2Id.Hash;
        }
    }

    public static class StateTriggers
    {
        public static readonly MecanimParameter ReadyId = new MecanimParameter("Ready");
        public static readonly MecanimParameter SteadyId = new MecanimParameter("Steady");
        public static readonly MecanimParameter NervousId = new MecanimParameter("Nervous");
        public static readonly MecanimParameter WeaknessId = new MecanimParameter("Weakness");
        public static readonly MecanimParameter StunId = new MecanimParameter("Stun");
        public static readonly MecanimParameter LieId = new MecanimParameter("Lie");
        public static readonly MecanimParameter InstantKarmaLieId = new MecanimParameter("InstantKarmaLie");
        public static readonly MecanimParameter DeadId = new MecanimParameter("Dead");
        public static readonly MecanimParameter KilledWithFatalKnifeId = new MecanimParameter("KilledWithFatalKnife");
        public static readonly MecanimParameter VictoryId = new MecanimParameter("Victory");
        public static readonly MecanimParameter HideWeaponId = new MecanimParameter("HideWeapon");
        public static readonly MecanimParameter StartLevitateId = new MecanimParameter("StartLevitate");
        public static readonly MecanimParameter EndLevitateId = new MecanimParameter("EndLevitate");

        /// <summary>
        /// Must name every StateTriggers field, or IsStateTrigger misses it; it holds all 13 now.
        /// It stays below the fields because static fields initialise in textual order, so moved
        /// above them it would fill with nulls and IsStateTrigger would throw.
        /// </summary>
        private static readonly MecanimParameter[] All =
        {
            ReadyId, SteadyId, NervousId, WeaknessId, StunId, LieId, InstantKarmaLieId, DeadId,
            KilledWithFatalKnifeId, VictoryId, HideWeaponId, StartLevitateId, EndLevitateId
        };

        /// <summary>
        /// Scans the 13 hashes; for example, a new MecanimParameter("Dead") matches DeadId because
        /// both hash the same name, while HoldStateId matches none and gives false. A null
        /// parameter throws on reading its Hash.
        /// </summary>
        public static bool IsStateTrigger(MecanimParameter parameter)
        {
            return All.Any(state => state.Hash == parameter.Hash);
        }
    }

    public static class LocomotionsTriggers
    {
        public static readonly MecanimParameter MoveForwardId = new MecanimParameter("MoveForward");
        public static readonly MecanimParameter MoveBackwardId = new MecanimParameter("MoveBackward");
        public static readonly MecanimParameter JumpId = new MecanimParameter("Jump");

        /// <summary>
        /// Three hash comparisons; for example, JumpId gives true, while StartLevitateId, listed
        /// among the states, gives false here.
        /// </summary>
        public static bool IsMotionTrigger(MecanimParameter parameter)
        {
            return parameter.Hash == MoveForwardId.Hash || parameter.Hash == MoveBackwardId.Hash || parameter.Hash == JumpId.Hash;
        }
    }

    /// <summary>
    /// Neither hold trigger is in any membership test, so IsStateTrigger and IsMotionTrigger both
    /// give false for them.
    /// </summary>
    public static class HoldStateTriggers
    {
        /// <summary>
        /// Holds a locomotion or lasting state.
        /// </summary>
        public static readonly MecanimParameter HoldStateId = new MecanimParameter("HoldState");

        /// <summary>
        /// Holds the state under an action.
        /// </summary>
        public static readonly MecanimParameter HoldStateActionsId = new MecanimParameter("HoldStateActions");
    }

    /// <summary>
    /// These float parameters are in no membership test either, so all three tests give false for
    /// them.
    /// </summary>
    public static class Parameters
    {
        public static readonly MecanimParameter SpeedId = new MecanimParameter("Speed");
        public static readonly MecanimParameter RecoveryNormTimeId = new MecanimParameter("RecoveryNormTime");
    }

    /// <summary>
    /// Its name is AttackCurve, not Attack, so its hash differs from BodyTopActionTriggers.AttackId
    /// and the two never match each other in a hash comparison.
    /// </summary>
    public static class Curves
    {
        /// <summary>
        /// Rises past one half at the moment an attack lands.
        /// </summary>
        public static readonly MecanimParameter AttackId = new MecanimParameter("AttackCurve");
    }
}
