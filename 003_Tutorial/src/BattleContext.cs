/// <summary>
/// What a mission battle starts from: the explorer that plays its waves, the mission's squad, the
/// wave that the server prepared, and the squad's preparation.
/// </summary>
public sealed class BattleContext
{
    public BattleContext(
        IBattleExplorer battleExplorer,
        MissionSquad missionSquad,
        BattleWavePreparingStateData battleWavePreparingState,
        MissionSquadPreparationController missionSquadPreparationController)
    {
        AssertUtils.NotNull(battleExplorer, "battleExplorer");
        AssertUtils.NotNull(missionSquad, "missionSquad");
        AssertUtils.NotNull(battleWavePreparingState, "battleWavePreparingState");

        BattleExplorer = battleExplorer;
        MissionSquad = missionSquad;
        BattleWavePreparingState = battleWavePreparingState;
        MissionSquadPreparationController = missionSquadPreparationController;
    }

    public IBattleExplorer BattleExplorer { get; private set; }

    public MissionSquad MissionSquad { get; private set; }

    public BattleWavePreparingStateData BattleWavePreparingState { get; private set; }

    public MissionSquadPreparationController MissionSquadPreparationController { get; private set; }
}
