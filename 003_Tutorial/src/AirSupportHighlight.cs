using Dranera.Troopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// The mark over the enemy that the squad's air strike is aimed at.
/// </summary>
public sealed class AirSupportHighlight : MonoBehaviour
{
    private SoldierIdentity target;

    public void Initialize(SoldierIdentity target)
    {
        AssertUtils.NotNull(target, "target");

        this.target = target;
        name = string.Format("AirSupport_{0}", target.Id);
    }
}
