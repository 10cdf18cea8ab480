using System;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Hands a single-wave battle its simulation: a request is answered as soon as a result has been
/// set. A request with no result to answer it fails, unless a result is still on its way (see
/// ArenaSimulationResultProvider).
/// </summary>
public class SimulationResultProvider : ISimulationResultProvider
{
    private SimulationInfo simulationInfo;
    private ArenaReward arenaReward;
    private bool isRequestPending;

    public event Action<SimulationResultEventArgs> SimulationLogReceived;

    public event Action SimulationLogReceiveFailed;

    public virtual void RequestSimulationResult(SetupBattleWaveData battleWaveData)
    {
        if (simulationInfo == null)
        {
            OnSimulationLogReceiveFailed();
            return;
        }

        WaitForResult();
    }

    public void SetSimulationResult(SimulationInfo simulationInfo, ArenaReward arenaReward)
    {
        AssertUtils.NotNull(simulationInfo, "simulationInfo");

        this.simulationInfo = simulationInfo;
        this.arenaReward = arenaReward;
        TryAnswerRequest();
    }

    /// <summary>
    /// Forgets the result and any request waiting for it.
    /// </summary>
    public void Reset()
    {
        simulationInfo = null;
        arenaReward = null;
        isRequestPending = false;
    }

    /// <summary>
    /// Answers the request at once when a result is set, else when it is.
    /// </summary>
    protected void WaitForResult()
    {
        isRequestPending = true;
        TryAnswerRequest();
    }

    private void OnSimulationLogReceiveFailed()
    {
        var handler = SimulationLogReceiveFailed;
        if (handler != null)
        {
            handler();
        }
    }

    private void TryAnswerRequest()
    {
        if (!isRequestPending || simulationInfo == null)
        {
            return;
        }

        isRequestPending = false;
        var handler = SimulationLogReceived;
        if (handler != null)
        {
            handler(new SimulationResultEventArgs(simulationInfo, arenaReward));
        }
    }
}
