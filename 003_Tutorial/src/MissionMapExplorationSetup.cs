using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Displays itinerary path data on the map.
/// </summary>
public sealed class MissionMapExplorationSetup
{
    /// <summary>
    /// Delay between tile's marking with animation.
    /// </summary>
    private const float MARK_NODE_DELAY = 0.01f;
    /// <summary>
    /// Given main player chip on the map.
    /// </summary>
    private readonly MissionMapChip playerChip;
    /// <summary>
    /// Wrapper of the map.
    /// </summary>
    private IExplorableMap explorableMap;

    /// <summary>
    /// Called when setup is finished.
    /// </summary>
    private Action onSetupFinished;
    /// <summary>
    /// Reference to coroutine of the setup process.
    /// </summary>
    private CoroutineExecution setupCoroutine;
    /// <summary>
    /// Is setup with animation?
    /// </summary>
    private bool isAnimatedSetup;

    /// <summary>
    /// Creates new instance of <see cref="MissionMapExplorationSetup"/>.
    /// </summary>
    /// <param name="playerChip"></param>
    public MissionMapExplorationSetup(MissionMapChip playerChip)
    {
        // The chip is fixed for the life of this instance; map and callback are replaced on every
        // SetupExploration call.
        this.playerChip = playerChip;
    }

    /// <summary>
    /// Starts setup of the exploration visualization.
    /// </summary>
    /// <param name="explorableMap">Map wrapper.</param>
    /// <param name="missionState">Mission state data.</param>
    /// <param name="onSetupFinished">Action called when setup is over.</param>
    public void SetupExploration(IExplorableMap explorableMap, MissionState missionState, Action onSetupFinished = null)
    {
        // Map and callback are overwritten on each call, so a second call before the first
        // finishes drops the earlier callback.
        this.explorableMap = explorableMap;
        this.onSetupFinished = onSetupFinished;
        // Input stays disabled until setup completes; both branches re-enable it before invoking
        // the callback.
        DisableInput();

        // isAnimatedSetup is never set to true in this class, so unless something else sets it
        // this always takes the instant branch.
        if (isAnimatedSetup)
        {
            SetupPathTilesAnimated(missionState);
        }
        else
        {
            SetupPathTiles(missionState);
        }

        // Animation is one-shot: any later call without re-arming the flag takes the instant path.
        isAnimatedSetup = false;
    }

    /// <summary>
    /// Resets visualization.
    /// </summary>
    public void Reset()
    {
        playerChip.Hide();
        StopSetup();
    }

    /// <summary>
    /// Setups the path tiles of the map with animation.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    private void SetupPathTilesAnimated(MissionState missionState)
    {
        // The handle is kept so StopSetup or Reset can cancel a running animation.
        setupCoroutine = CoroutineUtils.StartCoroutine(SetupPathTilesCoroutine(missionState));
    }

    /// <summary>
    /// Setups path tiles on map with animation.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    /// <returns>Enumerator.</returns>
    private IEnumerator SetupPathTilesCoroutine(MissionState missionState)
    {
        // The chip is placed before any tile is marked, so it is visible from the first frame of
        // the animation.
        SetupPlayerChipPosition(missionState.CurrentNode);

        // Known tiles finish marking before unknown tiles start, because both loops are awaited in
        // sequence.
        yield return CoroutineUtils.Wait(SetupKnownPathTilesCoroutine(missionState));
        yield return CoroutineUtils.Wait(SetupUnknownPathTilesCoroutine(missionState));

        EnableInput();
        InvokeSetupFinishedCallback();
    }

    /// <summary>
    /// Setups know path tiles with animation.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    /// <returns>Enumerator.</returns>
    private IEnumerator SetupKnownPathTilesCoroutine(MissionState missionState)
    {
        // Discovered and explored lists are merged and sorted so tiles animate in ascending node
        // order, e.g. discovered {5,2} and explored {3} mark as 2, 3, 5.
        List<int> markedNodes = new List<int>(missionState.DiscoveredNodes);
        markedNodes.AddRange(missionState.ExploredNodes);
        markedNodes.Sort();

        foreach (int markedNode in markedNodes)
        {
            // A node in both lists appears twice in the merged list; each pass applies both states
            // and waits again.
            if (missionState.DiscoveredNodes.Contains(markedNode))
            {
                explorableMap.SetDiscovered(markedNode);
            }
            // Explored is applied after discovered, so a node in both lists ends up explored.
            if (missionState.ExploredNodes.Contains(markedNode))
            {
                explorableMap.SetExplored(markedNode);
            }

            // With a 0.01 s delay per entry, 40 known nodes take about 0.4 s, though frame rate
            // can stretch each wait.
            yield return new WaitForSeconds(MARK_NODE_DELAY);
        }
    }

    /// <summary>
    /// Setups unknown nodes with animation.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    /// <returns>Enumerator.</returns>
    private IEnumerator SetupUnknownPathTilesCoroutine(MissionState missionState)
    {
        List<int> knownNodes = new List<int>(missionState.DiscoveredNodes);
        knownNodes.AddRange(missionState.ExploredNodes);
        // The unknown path is whatever the map returns for the known set; an empty result skips
        // this phase with no delay.
        IEnumerable<IMapExplorableObject> unknownNodes = explorableMap.GetUnknownPath(knownNodes);

        foreach (IMapExplorableObject node in unknownNodes)
        {
            node.SetUnknown();

            yield return new WaitForSeconds(MARK_NODE_DELAY);
        }
    }

    /// <summary>
    /// Setups the path tiles of the map.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    private void SetupPathTiles(MissionState missionState)
    {
        // A running animated setup is cancelled first so it cannot overwrite tiles or call the
        // callback later.
        StopSetup();
        SetupPlayerChipPosition(missionState.CurrentNode);
        SetupKnownPathTiles(missionState);
        SetupUnknownPathTiles(missionState);
        EnableInput();
        InvokeSetupFinishedCallback();
    }

    /// <summary>
    /// Stops setup animation.
    /// </summary>
    private void StopSetup()
    {
        if (setupCoroutine != null)
        {
            setupCoroutine.Stop();
            setupCoroutine = null;
        }
    }

    /// <summary>
    /// Setups know path tiles.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    private void SetupKnownPathTiles(MissionState missionState)
    {
        // All discovered nodes are set before explored ones, so a node in both lists ends up
        // explored, as in the animated path.
        foreach (var node in missionState.DiscoveredNodes)
        {
            explorableMap.SetDiscovered(node);
        }
        foreach (var node in missionState.ExploredNodes)
        {
            explorableMap.SetExplored(node);
        }
    }

    /// <summary>
    /// Setups unknown path tiles.
    /// </summary>
    /// <param name="missionState">Reference to missionState.</param>
    private void SetupUnknownPathTiles(MissionState missionState)
    {
        List<int> knownNodes = new List<int>(missionState.DiscoveredNodes);
        knownNodes.AddRange(missionState.ExploredNodes);
        IEnumerable<IMapExplorableObject> unknownNodes = explorableMap.GetUnknownPath(knownNodes);

        foreach (var node in unknownNodes)
        {
            node.SetUnknown();
        }
    }

    /// <summary>
    /// Setups the player chip position.
    /// </summary>
    /// <param name="currentNode">Current node of the player.</param>
    private void SetupPlayerChipPosition(int currentNode)
    {
        // The chip uses the map's move position for the node, the same point movement paths are
        // built from.
        Vector3 centerPositionLocal = explorableMap.Map.GetMoveLocalPosition(currentNode);
        playerChip.SetPosition(centerPositionLocal);
        playerChip.Show();
    }

    /// <summary>
    /// Enables input.
    /// </summary>
    private void EnableInput()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();
    }

    /// <summary>
    /// Disables input.
    /// </summary>
    private void DisableInput()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.DisableInput();
    }

    /// <summary>
    /// Invokes setup finished callback if it was set.
    /// </summary>
    private void InvokeSetupFinishedCallback()
    {
        // The callback is cleared before it runs, so it fires at most once per setup even if it
        // starts a new setup.
        Action callback = onSetupFinished;
        if (onSetupFinished != null)
        {
            onSetupFinished = null;
            callback();
        }
    }
}
