using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A PvE mission: the mission map, and the multi-wave battles met on its points. The scene's
/// environment is handed in once the scene has loaded; each battle starts from the context that the
/// mission's exploration gives.
/// </summary>
public sealed class MissionBattleLocation : BattleLocation
{
    private MultiwaveEnvironment multiwaveEnvironment;
    private MultiWaveBattle battle;
    private MultiWaveBattleFlowController battleFlowController;

    public MissionBattleLocation(Game game, Mission mission)
        : base(game)
    {
        AssertUtils.NotNull(mission, "mission");

        Mission = mission;
    }

    public Mission Mission { get; private set; }

    /// <summary>
    /// The running battle; null on the mission map before the first battle.
    /// </summary>
    public override Battle Battle
    {
        get { return battle; }
    }

    public override IBattleFlowController BattleFlowController
    {
        get { return battleFlowController; }
    }

    public void SetMultiwaveEnvironment(MultiwaveEnvironment environment)
    {
        AssertUtils.NotNull(environment, "environment");

        multiwaveEnvironment = environment;
    }

    /// <summary>
    /// Builds the battle of the explored point: the mission's fighting squad against the wave that
    /// the server prepared, and the flow that runs its waves.
    /// </summary>
    public void StartBattle(BattleContext battleContext)
    {
        AssertUtils.NotNull(battleContext, "battleContext");
        AssertUtils.NotNull(multiwaveEnvironment, "multiwaveEnvironment");

        ClearBattle();

        var player = Game.Player;
        var playerSoldiers = new List<BattleSoldierInfo>(battleContext.MissionSquad.MissionFightingSquad.Select(BattleUtils.ToSoldierInfo));
        var playerSquadInfo = new BattleSquadInfo(playerSoldiers, player.PvEProgress.FightingSquad.Capacity, player.Identity.Name);
        DispositionUtils.PlaceSquad(playerSquadInfo);

        var wave = battleContext.BattleWavePreparingState;
        var opponentSoldiers = new List<BattleSoldierInfo>(wave.Enemies.Select(e => e.ToSoldierInfo()));
        var opponentSquadInfo = new BattleSquadInfo(opponentSoldiers, opponentSoldiers.Count, Camp.Defender.ToString());
        DispositionUtils.PlaceSquad(opponentSquadInfo);

        battle = new MultiWaveBattle(playerSquadInfo, opponentSquadInfo, wave.WaveIndex, wave.WavesCount);
        battleFlowController = new MultiWaveBattleFlowController(Singleton<BattleVisualizer>.Instance, multiwaveEnvironment, battleContext.BattleExplorer, battle);
        battleFlowController.Initialize(battleContext);
    }

    /// <summary>
    /// Back to the mission map once the battle's end has been shown.
    /// </summary>
    public override void CompleteBattle()
    {
        ClearBattle();
        MenuScreensController.Battle.ShowMissionMapScreen();
    }

    /// <summary>
    /// The squad goes back to the point that it came from, and the mission map is shown again.
    /// </summary>
    public override void LeaveBattle()
    {
        if (battleFlowController != null)
        {
            battleFlowController.LeaveBattle();
        }

        CompleteBattle();
    }

    /// <summary>
    /// To the military base with the mission kept, to be resumed later.
    /// </summary>
    public void GoToCommandCenter()
    {
        ReleaseBattle();
        EnterMilitaryBase();
    }

    /// <summary>
    /// Ends the mission (its pending rewards are applied, the server is told) and goes to the military base.
    /// </summary>
    public void LeaveMission()
    {
        Game.Player.PvEProgress.LeaveMission();
        GoToCommandCenter();
    }

    private void ClearBattle()
    {
        if (battleFlowController != null)
        {
            battleFlowController.ClearBattleInfrastructure();
        }

        battleFlowController = null;
        battle = null;
    }

    /// <summary>
    /// Before the scene goes: the flow stops listening, its objects go with the scene.
    /// </summary>
    private void ReleaseBattle()
    {
        if (battleFlowController != null)
        {
            battleFlowController.Clear();
        }

        battleFlowController = null;
        battle = null;
    }
}
