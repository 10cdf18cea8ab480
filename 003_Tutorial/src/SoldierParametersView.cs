/*
 * Passes one soldier stats object to four stat views, each told which stat it shows: max health,
 * attack, defense or speed.
 */
using UnityEngine;

public sealed class SoldierParametersView : MonoBehaviour
{
    #region Serialized fields

    [Tooltip("Object responsible for visualization of soldier health.")]
    [SerializeField]
    private SoldierStatView healthView;

    [Tooltip("Object responsible for visualization of soldier defense.")]
    [SerializeField]
    private SoldierStatView defenseView;

    [Tooltip("Object responsible for visualization of soldier attack.")]
    [SerializeField]
    private SoldierStatView attackView;

    [Tooltip("Object responsible for visualization of soldier accuracy.")]
    [SerializeField]
    private SoldierStatView speedView;

    #endregion

    #region Public API

    /// <summary>
    /// Uses SetSoldierStat on each view, whereas UpdateStats calls UpdateSoldierStat on the same
    /// views.
    /// </summary>
    public void SetStats(ISoldierStats soldierStats)
    {
		healthView.SetSoldierStat(Dranera.Troopers.Common.SoldierStat.MaxHealth, soldierStats);
		attackView.SetSoldierStat(Dranera.Troopers.Common.SoldierStat.Attack, soldierStats);
		defenseView.SetSoldierStat(Dranera.Troopers.Common.SoldierStat.Defense, soldierStats);
		speedView.SetSoldierStat(Dranera.Troopers.Common.SoldierStat.Speed, soldierStats);
    }

    /// <summary>
    /// normFxDuration defaults to 1 and is forwarded unchanged to all four views.
    /// </summary>
    public void UpdateStats(ISoldierStats soldierStats, float normFxDuration = 1f)
    {
		healthView.UpdateSoldierStat(Dranera.Troopers.Common.SoldierStat.MaxHealth, soldierStats, normFxDuration);
		attackView.UpdateSoldierStat(Dranera.Troopers.Common.SoldierStat.Attack, soldierStats, normFxDuration);
		defenseView.UpdateSoldierStat(Dranera.Troopers.Common.SoldierStat.Defense, soldierStats, normFxDuration);
		speedView.UpdateSoldierStat(Dranera.Troopers.Common.SoldierStat.Speed, soldierStats, normFxDuration);
    }
    #endregion
}
