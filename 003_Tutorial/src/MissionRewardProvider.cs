/*
 * Looks up the configured rewards for one campaign mission. The three mission rewards are keyed by
 * the full mission key, and the two campaign rewards by its campaign id and difficulty. Each
 * getter queries the configuration on every read and adds the result into a new PlayerReward.
 * Callers therefore get a separate object from the one the configuration returns.
 */
using Dranera.Troopers.Common;

public class MissionRewardProvider
{
    private readonly PvEConfiguration configuration;
    private readonly CampaignMissionKey missionKey;

    public MissionRewardProvider(PvEConfiguration configuration, CampaignMissionKey missionKey)
    {
        this.configuration = configuration;
        this.missionKey = missionKey;
    }

    public PlayerReward CompletionReward
    {
        get
        {
            PlayerReward  reward = configuration.GetMissionCompletionReward(missionKey);
            // Wrapping in a new PlayerReward means each read builds a fresh object, so two reads
            // are never the same instance.
            var unionReward = new PlayerReward();
            unionReward.Add(reward);
            return unionReward;
        }
    }
    
    public PlayerReward MissionFullDiscoveryReward
    {
        get
        {
            PlayerReward  reward = configuration.GetMissionFullDiscoveryReward(missionKey);
            var unionReward = new PlayerReward();
            unionReward.Add(reward);
            return unionReward;
        }   
    }

    public PlayerReward RegularReward
    {
        get
        {
            PlayerReward  reward = configuration.GetMissionRegularReward(missionKey);
            var unionReward = new PlayerReward();
            unionReward.Add(reward);
            return unionReward;
        }    
    }
    
    public PlayerReward CampaignCompletionReward
    {
        get
        {
            // Only CampaignId and Difficulty are used here, so every mission sharing a campaign
            // and difficulty reads the same reward.
            PlayerReward  reward = configuration.GetCampaignCompletionReward(missionKey.CampaignId, missionKey.Difficulty);
            var unionReward = new PlayerReward();
            unionReward.Add(reward);
            return unionReward;
        }
    }
    
    public PlayerReward CampaignFullDiscoveredReward
    {
        get
        {
            PlayerReward reward = configuration.GetCampaignFullDiscoveryReward(missionKey.CampaignId, missionKey.Difficulty);
            var unionReward = new PlayerReward();
            unionReward.Add(reward);
            return unionReward;
        }
    }
}
