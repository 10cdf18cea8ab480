/*
 * Shared holder passed into the battle. It carries both squads' layouts, which Arena sets when an
 * opponent is chosen, plus the simulation result source.
 */
using Dranera.Troopers.Common;

public class PvPBattleProvider
{
    public PvPBattleProvider(ISimulationResultProvider simulationResultProvider)
    {
        this.SimulationResultProvider = simulationResultProvider;
    }

    public ISimulationResultProvider SimulationResultProvider { get; private set; }

    public BattleSquadInfo PlayerBattleSquadInfo { get; set; }

    public BattleSquadInfo OpponentBattleSquadInfo { get; set; }
}
