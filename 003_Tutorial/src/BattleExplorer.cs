/*
 * Sends exploration and leave requests for the current mission point and reports the outcome
 * through events. Requests are only sent while the component is active, which is set by Activate
 * and cleared by Deactivate; an inactive call raises ErrorOccurred with IsDesynchronized false
 * instead. Each exploration builds a new network operation, subscribes to its success and cancel
 * events, then sends it. A successful reply that is not a battle outcome is reported as an
 * ordinary error, while a cancelled exploration is reported as desynchronized.
 */
using System;

using Dranera.Troopers.Common.Simulation;
using Dranera.Unity.Common.Core;


/// <summary>
/// IsDesynchronized is true only when the server cancelled exploration of the current point; every
/// other error path passes false.
/// </summary>
public sealed class BattleExplorationErrorEventArgs : EventArgs
{
	public BattleExplorationErrorEventArgs(bool isDesynchronized)
	{
		IsDesynchronized = isDesynchronized;
	}

	public bool IsDesynchronized { get; private set; }
}

public sealed class BattleExplorer : IBattleExplorer, IMissionActivatableComponent
{
	private readonly IMissionComponent missionNetworkComponent;

	private bool isActive;

	public BattleExplorer(IMissionComponent missionNetworkComponent)
	{
		this.missionNetworkComponent = missionNetworkComponent;
	}

	public event Action<BattleExplorationOutcomeData> BattleWaveExplored;

	public event Action<BattleExplorationErrorEventArgs> ErrorOccurred;

	public event Action BattleLeft;

	public void ExploreBattleWave()
	{
		if (isActive)
		{
			var operation = missionNetworkComponent.ExploreCurrentMissionPoint();
			operation.Succeeded += ExploreCurrentMissionPoint_Succeeded;
			operation.CanceledExplorationOfCurrent += ExploreCurrentMissionPoint_CanceledExplorationOfCurrent;
			operation.Send();
		}
		else
		{
			OnErrorOccurred(new BattleExplorationErrorEventArgs(false));
		}
	}

	/// <summary>
	/// BattleLeft is raised right after sending, without waiting for any reply to the reject
	/// operation.
	/// </summary>
	public void LeaveBattle()
	{
		if (isActive)
		{
			var operation = missionNetworkComponent.RejectCurrentMissionPointExploration();
			operation.Send();

			OnBattleLeft();
		}
		else
		{
			OnErrorOccurred(new BattleExplorationErrorEventArgs(false));
		}
	}

	public void Activate()
	{
		isActive = true;
	}

	public void Deactivate()
	{
		isActive = false;
	}

	private void ExploreCurrentMissionPoint_Succeeded(ExploreCurrentMissionPointEventArgs args)
	{
		// A reply carrying some other outcome type fails the cast and ends as an error, so
		// BattleWaveExplored only ever receives battle outcomes.
		var battleResult = args.ExplorationOutcomeData as BattleExplorationOutcomeData;
		if (battleResult == null)
		{
			OnErrorOccurred(new BattleExplorationErrorEventArgs(false));
			return;
		}

		Logger.Log(string.Format("Battle log:\n {0}", battleResult.SimulationInfo), "BATTLE");
		OnBattleWaveExplored(battleResult);
	}

	private void ExploreCurrentMissionPoint_CanceledExplorationOfCurrent()
	{
		OnErrorOccurred(new BattleExplorationErrorEventArgs(true));
	}

	private void OnBattleWaveExplored(BattleExplorationOutcomeData args)
	{
		var handler = BattleWaveExplored;
		if (handler != null)
		{
			handler(args);
		}
	}

	private void OnErrorOccurred(BattleExplorationErrorEventArgs e)
	{
		var handler = ErrorOccurred;
		if (handler != null)
		{
			handler(e);
		}
	}

	private void OnBattleLeft()
	{
		var handler = BattleLeft;
		if (handler != null)
		{
			handler();
		}
	}
}
