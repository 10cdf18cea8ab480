using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A close-quarters attack: the attacker runs to the cell where its blow lands, strikes (a
/// finishing blow when its weapon has one and the blow kills) and goes back to the cell it came
/// from.
/// </summary>
public sealed class MeleeAttackCompositeAction : SoldierAttackCompositeAction
{
    public MeleeAttackCompositeAction(
        SoldierIdentity actorIdentity,
        int actorActionPoints,
        Grid grid,
        SoldierIdentity targetSoldierIdentity,
        Position from,
        Position to,
        DamageLog damageLog,
        ActionName actionName,
        WeaponName weapon,
        WeaponAttackType attackType)
        : base(actorIdentity, actorActionPoints, grid, targetSoldierIdentity, damageLog, actionName, weapon, attackType)
    {
        AssertUtils.NotNull(from, "from");
        AssertUtils.NotNull(to, "to");

        bool isMoving = from != to;
        if (isMoving)
        {
            AddSubaction(new MoveAction(actorIdentity, actorActionPoints, grid, to, 0f, ActionName.Move, true));
        }

        if (IsFinishingBlow())
        {
            AddSubaction(new MeleeFatalAttackAction(actorIdentity, actorActionPoints, grid, actionName, Victim, damageLog, weapon, attackType));
        }
        else
        {
            var impactsFactory = new HitImpactsFactory(grid, WeaponAttackInfo, HitEffectsManager.Instance, AudioController.Instance);
            AddSubaction(new MeleeAttackAction(actorIdentity, actorActionPoints, grid, actionName, Victim, damageLog, impactsFactory, attackType));
        }

        if (isMoving)
        {
            AddSubaction(new MoveAction(actorIdentity, actorActionPoints, grid, from, 0f, ActionName.Move, false));
        }
    }

    private bool IsFinishingBlow()
    {
        return SoldierAnimationUtils.HasFatalSufferAnimation(WeaponAttackInfo) && DamageLog.Items.Any(item => item.IsMortal);
    }
}
