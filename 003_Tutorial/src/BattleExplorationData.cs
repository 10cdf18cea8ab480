/// <summary>
/// Exploration result of kind Battle that carries the context needed to run the node's battle.
/// </summary>
public class BattleExplorationData : ExplorationData
{
	public BattleContext BattleContext { get; private set; }

	public BattleExplorationData(BattleContext battleContext)
		: base(global::ExplorationResult.Battle)
	{
		BattleContext = battleContext;
	}
}
