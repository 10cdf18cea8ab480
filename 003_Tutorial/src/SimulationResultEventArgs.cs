using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A battle's simulation as the server sent it, with the arena reward that the fight earned.
/// </summary>
public sealed class SimulationResultEventArgs
{
    public SimulationResultEventArgs(SimulationInfo simulationInfo, ArenaReward arenaReward)
    {
        AssertUtils.NotNull(simulationInfo, "simulationInfo");

        SimulationInfo = simulationInfo;
        ArenaReward = arenaReward;
    }

    public SimulationInfo SimulationInfo { get; private set; }

    public ArenaReward ArenaReward { get; private set; }
}
