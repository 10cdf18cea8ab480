/*
 * Energy amounts, an increase timer, and an EnergyChanged event.
 */
using System;

public interface IPlayerEnergy {
	event Action EnergyChanged;

	int Amount { get; }
	int MaxAmount { get; }
	int IncreaseAmount { get; }

	ITimer IncreaseTimer { get;	}
}
