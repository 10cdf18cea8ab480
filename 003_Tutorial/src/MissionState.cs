/*
 * Snapshot of mission position and pending node data built by Mission. Check IsBattleActive before
 * reading BattleContext; otherwise that property throws.
 */
using Dranera.Troopers.Common;
using System.Collections.Generic;

public sealed class MissionState
{
	public int CurrentNode { get; set; }

	public IEnumerable<int> ExploredNodes { get; set; }

	public IEnumerable<int> DiscoveredNodes { get; set; }

	public bool IsBattleActive
	{
		get
		{
			return CurrentPointExplorationData is BattleExplorationData;
		}
	}

	public BattleContext BattleContext
	{
		get
		{
			return ((BattleExplorationData)CurrentPointExplorationData).BattleContext;
		}
	}

	public ExplorationData CurrentPointExplorationData { get; set; }
}
