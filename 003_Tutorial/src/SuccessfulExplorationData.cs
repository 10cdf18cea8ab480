/*
 * Marks an exploration as a success and carries its reward, plus a new rewards container that is
 * filled in later.
 */
using Dranera.Troopers.Common;

public class SuccessfulExplorationData : ExplorationData
{
    public SuccessfulExplorationData(PlayerReward reward) : base(ExplorationResult.Success)
    {
        ExplorationReward = reward;
        MissionRewardsContainer = new MissionRewardsContainer();
    }

    public PlayerReward ExplorationReward { get; private set; }
    public MissionRewardsContainer MissionRewardsContainer { get; private set; }
}
