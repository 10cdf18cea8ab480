using Dranera.Troopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// The arrow from a soldier of the player's squad to the enemy the player told it to attack.
/// </summary>
public sealed class AttackSettingsHighlight : MonoBehaviour
{
    [SerializeField]
    private TacticArrow arrow;

    public SoldierIdentity Victim { get; private set; }

    public void Initialize(SoldierIdentity attacker, SoldierIdentity victim)
    {
        AssertUtils.NotNull(attacker, "attacker");
        AssertUtils.NotNull(victim, "victim");

        Victim = victim;
    }

    /// <summary>
    /// Draws the arrow between the two soldiers' cells.
    /// </summary>
    public void Show(Vector3 attackerPosition, Vector3 victimPosition)
    {
        arrow.SetPositions(attackerPosition, victimPosition);
        gameObject.SetActive(true);
    }
}
