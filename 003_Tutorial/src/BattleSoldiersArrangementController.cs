using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using Dranera.Utils.Unity.Editor;
using Dranera.Utils;

public sealed class BattleSoldiersArrangementController : MonoBehaviour
{
    /// <summary>
    /// Each soldier waits a random time in [0.1, 1.0) seconds before running, so the squad does not
    /// start in step.
    /// </summary>
    private const float MIN_TIME_WAIT_BEFORE_RUN = 0.1f;
    private const float MAX_TIME_WAIT_BEFORE_RUN = 1.0f;

    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private List<BattleSoldierView> arrangingSoldiers = new List<BattleSoldierView>();

    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private List<float> movementDurations = new List<float>();

    /// <summary>
    /// Arrangement finished.
    /// </summary>
    public event Action SoldiersArranged;

    /// <summary>
    /// Arrangement started.
    /// </summary>
    public event Action ArrangementStarted;

    /// <summary>
    /// Event raised when all soldiers starting movement to its initial grid position.
    /// </summary>
    public event Action<float> AllSoldierStartedMovement;

    /// <summary>
    /// Object responsible for custom soldiers arrangement.
    /// </summary>
    [Tooltip("Object responsible for custom soldiers arrangement.")]
    [SerializeField]
    [OptionalProperty]
    private CustomMultiwaveArrangementController customArrangementController;

    /// <summary>
    /// Gets a value indicating whether this instance is arrangement in progress.
    /// </summary>
    /// <value><c>true</c> if this instance is arrangement in progress; otherwise, <c>false</c>.</value>
    public bool IsArrangementInProgress 
    { 
        // Soldiers leave this list when they reach their cell or are found dead, so an empty list
        // means arrangement is over.
        get { return arrangingSoldiers.Count > 0; } 
    }

    /// <summary>
    /// Left-camp soldiers still waiting to run; the last of them to start (or to be dropped) ends the start phase.
    /// </summary>
    private readonly List<SoldierIdentity> attackersToStart = new List<SoldierIdentity>();

    private float soldierMovementSpeedFactor;

    private Grid BattleGrid
    {
        get { return Grid.Instance; }
    }

    /// <summary>
    /// Sets up arrangement speed.
    /// </summary>
    /// <param name="soldiersMovementSpeedFactor">Speed factor.</param>
    public void SetArrangementSpeed(float soldiersMovementSpeedFactor)
    {
        this.soldierMovementSpeedFactor = soldiersMovementSpeedFactor;
    }

    /// <summary>
    /// Starts the arrangement.
    /// By default, each soldier waits random time is set and then runs to specified position.
    /// But for multiwave missions with custom SoldierArrangement duration can be specified for each soldier separately.
    /// </summary>
    /// <param name="soldierViews">Soldiers which need to be arranged.</param>
    public void StartSoldiersArrangement(params BattleSoldierView[] soldierViews)
    {
        // An empty call starts nothing and raises no events.
        if (soldierViews.Length == 0)
        {
            Logger.LogWarning("You must specify at least one soldier for his arrangement on the battle grid.");
            return;
        }

        // All soldiers are added before any coroutine starts, so the counts checked later include
        // the whole batch.
        for (var i = 0; i < soldierViews.Length; i++)
        {
            var item = soldierViews[i];
            arrangingSoldiers.Add(item);
            if (item.Identity.Camp == Camp.Attacker)
            {
                attackersToStart.Add(item.Identity);
            }
        }

        for (var i = 0; i < soldierViews.Length; i++)
        {
            var battleSoldierView = soldierViews[i];
            StartCoroutine(StartSoldierArrangement(battleSoldierView.Identity));
        }

        OnArrangementStarted();
    }

    /// <summary>
    /// Discards the all arrangement.
    /// </summary>
    public void DiscardSoldiersArrangement()
    {
        for (var i = 0; i < arrangingSoldiers.Count; i++)
        {
            var soldierView = arrangingSoldiers[i];
            BattleGrid.RemoveSoldier(soldierView, true);
        }

        // Coroutines stop after the grid removals; soldiers already running keep their MoveEnded
        // subscription.
        StopAllCoroutines();
        arrangingSoldiers.Clear();
        movementDurations.Clear();
        attackersToStart.Clear();
    }

    private IEnumerator StartSoldierArrangement(SoldierIdentity soldierId)
    {
        // Wait until run to target position
        var delayBeforeRun = GetDelayBeforeRun();
        yield return new WaitForSeconds(delayBeforeRun);
        StartSoldierMovement(soldierId);
    }

    private void StartSoldierMovement(SoldierIdentity soldierId)
    {
        var battleSoldier = BattleGrid.GetAliveSoldier(soldierId);
        if (battleSoldier != null)
        {
            // Clears effects left from before the run.
            battleSoldier.Effects.DiscardAllEffects();
            var runDuration = StartSoldierRunning(battleSoldier);
            // Only left-camp soldiers count toward the all-started event and its longest duration.
            if (soldierId.Camp == Camp.Attacker)
            {
                movementDurations.Add(runDuration);
                if (IsAllSoldiersStartedMovement(soldierId))
                {
                    HandleAllSoldierStartedMovement();
                }
            }
        }
        else
        {
            // A soldier missing from the grid is dropped; this may finish the start phase or the
            // whole arrangement.
            DiscardSoldierArrangement(soldierId);
            if (IsAllSoldiersStartedMovement(soldierId))
            {
                HandleAllSoldierStartedMovement();
            }

            if (!IsArrangementInProgress)
            {
                OnSoldiersArranged();
            }
        }
    }

    private bool IsNeedApplyCustomSoldiersArrangement()
    {
        // Always false, so the random delay and the default spawn path are always used.
        return false;
    }

    private float GetDelayBeforeRun()
    {
        if (IsNeedApplyCustomSoldiersArrangement())
        {
            return customArrangementController.CustomArrangementDelay;
        }

        return UnityEngine.Random.Range(MIN_TIME_WAIT_BEFORE_RUN, MAX_TIME_WAIT_BEFORE_RUN);
    }

    private float StartSoldierRunning(BattleSoldierView battleSoldierView)
    {
        var positionOnGrid = battleSoldierView.InitialPositionOnGrid;
        var targetPosition = BattleGrid.GetCellPosition(positionOnGrid);

        // The grid position is set at the start of the run, before the soldier reaches the cell.
        battleSoldierView.PositionOnGrid = positionOnGrid;

        battleSoldierView.AnimatedSoldier.MoveEnded += AnimatedSoldier_MoveEnded;
        
        var pathPositions = GetMovementPath(battleSoldierView.transform.position, targetPosition);
        var duration = battleSoldierView.AnimatedSoldier.Run(pathPositions, speedFactor: soldierMovementSpeedFactor);
        return duration;
    }

    private Vector3[] GetMovementPath(Vector3 initialPosition, Vector3 targetPosition)
    {
        return new[] { initialPosition, targetPosition };
    }

    private void DiscardSoldierArrangement(SoldierIdentity id)
    {
        arrangingSoldiers.RemoveAll(soldier => soldier.Identity == id);
    }

    private void DiscardSoldierArrangement(BattleAnimatedSoldier battleAnimatedSoldier)
    {
        SoldierIdentity soldierIdToRemove = null;
        for (int i = 0; i < arrangingSoldiers.Count; i++)
        {
            var item = arrangingSoldiers[i];
            if (ReferenceEquals(item.AnimatedSoldier, battleAnimatedSoldier))
            {
                soldierIdToRemove = item.Identity;
                break;
            }
        }

        if (soldierIdToRemove != null)
        {
            DiscardSoldierArrangement(soldierIdToRemove);
        }
    }
    
    private void HandleAllSoldierStartedMovement()
    {
        // If no left soldier has started yet (for example, all were dropped as dead), the list is
        // empty when passed to Mathf.Max.
        var longestDuration = Mathf.Max(movementDurations.ToArray());
        OnAllSoldierStartedMovement(longestDuration);
        movementDurations.Clear();
    }

    /// <summary>
    /// The soldier no longer waits to run: true when it was the last left-camp soldier waiting (a soldier that
    /// arrived early leaves the arranging ones, so they can't be counted instead).
    /// </summary>
    private bool IsAllSoldiersStartedMovement(SoldierIdentity soldierId)
    {
        return attackersToStart.Remove(soldierId) && attackersToStart.Count == 0;
    }

    private void AnimatedSoldier_MoveEnded(BattleAnimatedSoldier soldierView)
    {
        // Unsubscribes at once so a later run of the same soldier is not handled twice.
        soldierView.MoveEnded -= AnimatedSoldier_MoveEnded;

        var lookRotation = Quaternion.LookRotation(BattleGrid.transform.position - soldierView.transform.position);
        // Turns the soldier to face the grid's centre over 0.5 seconds.
        iTween.RotateTo(soldierView.gameObject, lookRotation.eulerAngles, 0.5f);

        DiscardSoldierArrangement(soldierView);

        if (!IsArrangementInProgress)
        {
            OnSoldiersArranged();
            // Dead soldiers are cleared only after the last soldier is in place.
            BattleGrid.ClearDead();
        }
    }

    private void OnAllSoldierStartedMovement(float timeLeft)
    {
        var handler = AllSoldierStartedMovement;
        if (handler != null)
        {
            handler(timeLeft);
        }
    }

    private void OnSoldiersArranged()
    {
        var handler = SoldiersArranged;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnArrangementStarted()
    {
        var handler = ArrangementStarted;
        if (handler != null)
        {
            handler();
        }
    }
}
