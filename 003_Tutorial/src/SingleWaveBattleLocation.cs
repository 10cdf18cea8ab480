using UnityEngine;

/// <summary>
/// A one-wave fight (an arena fight or a debug battle) whose result comes from the simulation
/// result provider; it is played in one of the battle scenes, chosen at random.
/// </summary>
public sealed class SingleWaveBattleLocation : BattleLocation
{
    private static readonly Scene[] BattleScenes =
    {
        Scene.Jungle, Scene.EagleNest, Scene.Manhattan, Scene.Bangkok, Scene.Career, Scene.SevernyLane
    };

    private readonly SingleWaveBattle battle;
    private SingleWaveBattleFlowController battleFlowController;

    public SingleWaveBattleLocation(Game game, SingleWaveBattle battle, ISimulationResultProvider simulationResultProvider)
        : base(game)
    {
        AssertUtils.NotNull(battle, "battle");
        AssertUtils.NotNull(simulationResultProvider, "simulationResultProvider");

        this.battle = battle;
        SimulationResultProvider = simulationResultProvider;
    }

    public override Battle Battle
    {
        get { return battle; }
    }

    public override IBattleFlowController BattleFlowController
    {
        get { return battleFlowController; }
    }

    public ISimulationResultProvider SimulationResultProvider { get; private set; }

    /// <summary>
    /// Called by the battle scene once it has loaded: the fight's flow starts in its environment.
    /// </summary>
    public void Initialize(SinglewaveEnvironment environment)
    {
        AssertUtils.NotNull(environment, "environment");

        battleFlowController = new SingleWaveBattleFlowController(
            Singleton<BattleVisualizer>.Instance,
            this,
            environment,
            Game.Player.GetInventoryAccess<ConsumableItem>());
    }

    public string GetRandomLocationScene()
    {
        return BattleScenes[Random.Range(0, BattleScenes.Length)].ToString();
    }

    public override void CompleteBattle()
    {
        GoToCommandCenter();
    }

    public override void LeaveBattle()
    {
        GoToCommandCenter();
    }

    public void GoToCommandCenter()
    {
        EnterMilitaryBase();
    }
}
