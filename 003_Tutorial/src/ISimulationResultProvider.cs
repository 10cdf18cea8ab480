/*
 * Requests a simulation result for a battle wave setup, with received and failed events.
 */
using System;

public interface ISimulationResultProvider {
	event Action<SimulationResultEventArgs> SimulationLogReceived;
	event Action SimulationLogReceiveFailed;

	void RequestSimulationResult(SetupBattleWaveData battleWaveData);
}
