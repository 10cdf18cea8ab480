/// <summary>
/// Result of MissionExplorer's check of whether a node can be explored on the spot; subclasses add
/// detail.
/// </summary>
public class ImmediateExplorationData
{
	public ImmediateExplorationResult ImmediateExplorationResult { get; private set; }

	public ImmediateExplorationData(ImmediateExplorationResult immediateExplorationResult)
	{
		ImmediateExplorationResult = immediateExplorationResult;
	}
}
