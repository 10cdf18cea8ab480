/// <summary>
/// Four mission progress flags that Mission computes from its node lists and passes to pveProgress
/// and the reward applier: finish discovered, all points discovered, finish explored, all points
/// explored.
/// </summary>
public sealed class MissionStatusProgress
{
	public bool IsMissionCompleted { get; private set; }

	public bool IsMissionFullDiscovered { get; private set; }

	public bool IsMissionExplored { get; private set; }

	public bool IsMissionFullDiscoveredThisTime { get; private set; }

	public MissionStatusProgress(bool isMissionCompleted, bool isMissionFullDiscovered, bool isMissionExplored, bool isMissionFullDiscoveredThisTime)
	{
		IsMissionCompleted = isMissionCompleted;
		IsMissionFullDiscovered = isMissionFullDiscovered;
		IsMissionExplored = isMissionExplored;
		IsMissionFullDiscoveredThisTime = isMissionFullDiscoveredThisTime;
	}
}
