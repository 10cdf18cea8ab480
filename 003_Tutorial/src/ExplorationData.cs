/// <summary>
/// Outcome of exploring a node; a node counts as explored only when the outcome is Success.
/// </summary>
public class ExplorationData
{
	public ExplorationResult ExplorationResult { get; private set; }

	public bool IsNodeExplored
	{
		get
		{
			return ExplorationResult == global::ExplorationResult.Success;
		}
	}

	public ExplorationData(ExplorationResult explorationResult)
	{
		ExplorationResult = explorationResult;
	}
}
