/*
 * A fighting squad over an empty army with capacity and max capacity both 0, which refuses
 * synchronization by throwing InvalidOperationException.
 */
using System;
using System.Collections.Generic;


public sealed class EmptyFightingSquad : PlayerFightingSquad
{
	public EmptyFightingSquad() :
		base(new Army(new List<PlayerSoldier>()), new Dictionary<int, int>())
	{
	}

	public override int Capacity { get { return 0; } }

	public override int MaxCapacity { get { return 0; } }

	protected override void ProcessFightingSquadSyncronization(Dictionary<int, int> currentSquadSoldiers)
	{
		throw new InvalidOperationException("Can not synchronize EMPTY fighting squad");
	}
}
