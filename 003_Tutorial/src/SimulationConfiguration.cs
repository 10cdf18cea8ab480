/*
 * Exposes the soldiers' action points per round, reading the shared game configuration from
 * GameContext on every access.
 */
using Dranera.Troopers.Common.Configuration.Data;

public sealed class SimulationConfiguration
{
    private ClientGameConfig Config
    {
        get { return GameContext.GameConfig; }
    }

    public SimulationConfiguration()
    {
    }

    public int ActionPointsAmountPerRound
    {
        get { return Config.SoldierActionPointsPerRound; }
    }
}
