/*
 * Common base letting callers fill any ability view through one Setup call.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public abstract class SoldierAbilityView : MonoBehaviour
{
    public abstract void Setup(SoldierAbility ability);
}
