/// <summary>
/// Pairs a soldier with a count, both fixed at construction and read-only afterwards.
/// </summary>
public sealed class MissionEnemySummary {
  public MissionEnemySummary(ISoldier soldier, int count) {
    Soldier = soldier;
    Count = count;
  }

  public int Count { get; private set; }

  public ISoldier Soldier { get; private set; }
}
