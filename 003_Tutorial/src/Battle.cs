using System;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A fight of the player's squad against an opponent squad: how it is shown, the simulation that
/// the server sent for the wave being played and the result to show at its end. The replay of a
/// wave runs between Start and Finish.
/// </summary>
public abstract class Battle
{
    private int maxNormalizedSoldierActionPoints;

    protected Battle(BattleSquadInfo playerSquadInfo, BattleSquadInfo opponentSquadInfo, BattleSettings settings)
    {
        AssertUtils.NotNull(playerSquadInfo, "playerSquadInfo");
        AssertUtils.NotNull(opponentSquadInfo, "opponentSquadInfo");
        AssertUtils.NotNull(settings, "settings");

        Settings = settings;
        Config = new SimulationConfiguration();
        PlayerSquad = new BattleSquad(playerSquadInfo.Soldiers, Camp.Attacker, playerSquadInfo.Name);
        OpponentSquad = new BattleSquad(opponentSquadInfo.Soldiers, Camp.Defender, opponentSquadInfo.Name);
        maxNormalizedSoldierActionPoints = Config.ActionPointsAmountPerRound;
    }

    public event Action Finished;

    /// <summary>
    /// Raised when the scale of the soldiers' action point bars changes.
    /// </summary>
    public event Action SoldiersMaxNormalizedActionPointsChanged;

    public BattleSettings Settings { get; private set; }

    public SimulationConfiguration Config { get; private set; }

    public BattleSquad PlayerSquad { get; private set; }

    public BattleSquad OpponentSquad { get; protected set; }

    /// <summary>
    /// The simulation of the wave to play; null until the server has sent it.
    /// </summary>
    public SimulationInfo CurrentSimulationInfo { get; private set; }

    public BattleResultData Result { get; private set; }

    public bool IsRunning { get; private set; }

    /// <summary>
    /// Whether the wave being played is the battle's last.
    /// </summary>
    public bool IsLast { get; set; }

    /// <summary>
    /// One-based.
    /// </summary>
    public abstract int CurrentWaveIndex { get; }

    public abstract int WavesCount { get; }

    /// <summary>
    /// The most action points that a soldier's bar shows: a round's points, or more while a soldier
    /// holds more.
    /// </summary>
    public int MaxNormalizedSoldierActionPoints
    {
        get
        {
            return maxNormalizedSoldierActionPoints;
        }

        protected set
        {
            if (maxNormalizedSoldierActionPoints != value)
            {
                maxNormalizedSoldierActionPoints = value;
                var handler = SoldiersMaxNormalizedActionPointsChanged;
                if (handler != null)
                {
                    handler();
                }
            }
        }
    }

    public BattleSquad GetSquad(Camp camp)
    {
        return camp == PlayerSquad.Camp ? PlayerSquad : OpponentSquad;
    }

    public void SetupSimulationInfo(SimulationInfo simulationInfo)
    {
        CurrentSimulationInfo = simulationInfo;
    }

    public void SetupBattleResult(BattleResultData result)
    {
        Result = result;
    }

    public void Start()
    {
        IsRunning = true;
    }

    /// <summary>
    /// Ends the wave's replay; Finished is raised once for a running battle.
    /// </summary>
    public void Finish()
    {
        if (!IsRunning)
        {
            return;
        }

        IsRunning = false;
        var handler = Finished;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Sets the bars' scale from the living soldiers' action points after they were refilled.
    /// </summary>
    public void CalculateMaxNormalizedSoldierActionPoints()
    {
        var actionPoints = PlayerSquad.AliveSoldiers.Concat(OpponentSquad.AliveSoldiers)
            .Select(soldier => soldier.ActionPoints.NormValue);
        MaxNormalizedSoldierActionPoints = actionPoints.Concat(new[] { Config.ActionPointsAmountPerRound }).Max();
    }
}
