/// <summary>
/// Asks the arena to fight the chosen opponent; the result comes back when the arena sets it.
/// </summary>
public sealed class ArenaSimulationResultProvider : SimulationResultProvider
{
    private readonly Arena arena;

    public ArenaSimulationResultProvider(Arena arena)
    {
        AssertUtils.NotNull(arena, "arena");

        this.arena = arena;
    }

    public override void RequestSimulationResult(SetupBattleWaveData battleWaveData)
    {
        AssertUtils.NotNull(battleWaveData, "battleWaveData");

        Reset();
        WaitForResult();
        arena.StartBattle(battleWaveData);
    }
}
