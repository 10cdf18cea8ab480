using Dranera.Troopers.Common;

/// <summary>
/// What the end of a battle shows: how the player's squad came out of it and what it earned.
/// </summary>
public sealed class BattleResultData
{
    public BattleResultData(BattleWaveResult playerBattleResult, VisualizableReward reward)
    {
        AssertUtils.NotNull(reward, "reward");

        PlayerBattleResult = playerBattleResult;
        Reward = reward;
    }

    public BattleWaveResult PlayerBattleResult { get; private set; }

    public VisualizableReward Reward { get; private set; }
}
