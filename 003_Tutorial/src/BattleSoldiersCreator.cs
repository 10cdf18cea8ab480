using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Responsible for making spawn soldiers and adding them on the grid.
/// Soldiers are created one by one with a short delay.
/// </summary>
public sealed class BattleSoldiersCreator : Singleton<BattleSoldiersCreator>
{
    /// <summary>
    /// Arguments to handle event <see cref="SoldiersCreated"/>.
    /// </summary>
    public class SoldiersCreatedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SoldiersCreatedEventArgs"/> class.
        /// </summary>
        /// <param name="soldierViews">Soldier views.</param>
        /// <param name="camp">Camp.</param>
        public SoldiersCreatedEventArgs(BattleSoldierView[] soldierViews, Camp camp)
        {
            this.SoldierViews = soldierViews;
            this.Camp = camp;
        }

        /// <summary>
        /// Gets the soldier views.
        /// </summary>
        /// <value>The soldier views.</value>
        public BattleSoldierView[] SoldierViews { get; private set; }

        /// <summary>
        /// Gets the camp.
        /// </summary>
        /// <value>The camp.</value>
        public Camp Camp { get; private set; }
    }
    
    private const string SOLDIERS_PARENT_NAME = "Soldiers";
    /// <summary>
    /// Waits 0.1 s before the first soldier and after each one; for 5 soldiers that is 0.6 s before
    /// the event.
    /// </summary>
    private const float SOLDIER_CREATION_DELAY = 0.1f;

    [SerializeField]
    private Transform[] leftSquadSpawnPoints;
    [SerializeField]
    private Transform[] rightSquadSpawnPoints;
    [SerializeField]
    private CustomMultiwaveSquadCreator customMultiwaveSquadCreator;
    
    private Transform soldiersParent;

    /// <summary>
    /// Created lazily the first time a soldier is placed, at the world origin with no rotation.
    /// </summary>
    private Transform SoldiersParent
    {
        get
        {
            if (soldiersParent == null)
            {
                var gameObject = new GameObject(SOLDIERS_PARENT_NAME);
                soldiersParent = gameObject.transform;
                soldiersParent.position = Vector3.zero;
                soldiersParent.rotation = Quaternion.identity;
            }

            return soldiersParent;
        }
    }

    private Grid BattleGrid
    {
        get { return Grid.Instance; }
    }

    /// <summary>
    /// Occurs when soldiers are created.
    /// </summary>
    public event Action<SoldiersCreatedEventArgs> SoldiersCreated;

    /// <summary>
    /// Create a soldier, setup its position, and add to the grid.
    /// </summary>
    /// <returns>Created soldier.</returns>
    /// <param name="soldierData">Soldier data.</param>
    public BattleSoldierView CreateSoldier(BattleSoldier soldierData)
    {
        var battleSoldierView = SoldierAssembler.CreateBattleSoldier(soldierData);
        // Added to the grid before its transform is placed at a spawn point.
        BattleGrid.AddSoldier(battleSoldierView);

        var soldierTransform = battleSoldierView.gameObject.transform;
        var position = soldierData.InitialPosition;
        var camp = soldierData.Identity.Camp;
        var availablePivots = GetAvailablePivots(camp);
        SetupSoldierTransform(soldierTransform, position, availablePivots);

        return battleSoldierView;
    }

    /// <summary>
    /// Starts the squad creation.
    /// </summary>
    /// <param name="squad">Squad.</param>
    public void StartSquadCreation(BattleSquad squad)
    {
        // The alive list is read as the coroutine runs; changes to it during creation affect the
        // loop.
        StartCoroutine(CreateAllBattleSoldiers(squad.AliveSoldiers, squad.Camp));
    }

    private IEnumerator CreateAllBattleSoldiers(IList<BattleSoldier> soldiersData, Camp camp)
    {
        // The array is sized from the count at the start; if the list grew meanwhile, index i
        // would overflow.
        var battleSoldiers = new BattleSoldierView[soldiersData.Count];

        yield return new WaitForSeconds(SOLDIER_CREATION_DELAY);
        for (var i = 0; i < soldiersData.Count; i++)
        {
            var soldierData = soldiersData[i];
            var battleSoldier = CreateSoldier(soldierData);
            battleSoldiers[i] = battleSoldier;

            yield return new WaitForSeconds(SOLDIER_CREATION_DELAY);
        }

        var args = new SoldiersCreatedEventArgs(battleSoldiers, camp);
        OnSquadCreated(args);
    }

    private Transform[] GetAvailablePivots(Camp camp)
    {
        if (IsNeedCustomCreationSquadCreation())
        {
            return customMultiwaveSquadCreator.GetCustomSquadSpawnPoints(camp);
        }

        // A camp other than Left gets the right spawn points.
        return camp == Camp.Attacker ? leftSquadSpawnPoints : rightSquadSpawnPoints;
    }

    private bool IsNeedCustomCreationSquadCreation()
    {
        // Always false, so the custom spawn points are never used.
        return false;
    }

    private void OnSquadCreated(SoldiersCreatedEventArgs e)
    {
        var handler = SoldiersCreated;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void SetupSoldierTransform(Transform transform, Position positionOnGrid, Transform[] initialPivots)
    {
        // Spawn point is chosen by grid row modulo the point count; with 3 points, row 4 uses
        // point 1. An empty array gives division by zero.
        var index = positionOnGrid.Y % initialPivots.Length;
        transform.position = initialPivots[index].position;
        // Parented after positioning; the world position is kept.
        transform.parent = SoldiersParent;
    }
}
