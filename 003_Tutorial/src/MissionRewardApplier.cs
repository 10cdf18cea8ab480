/*
 * Works out which mission and campaign rewards a successful exploration step earns, and writes
 * them into that step's reward container. The constructor copies the mission flags at creation
 * time. Each FillExplorationData call compares fresh progress with those flags, so a status that
 * turns true yields its reward once and then sets its flag. Node exploration loot is split between
 * player and stash, while status rewards go to the player and carry an empty stash part.
 * ApplyStash separately applies the stash contents to the player.
 */
using Dranera.Troopers.Common;

public class MissionRewardApplier
{
    private readonly MissionRewardProvider missionRewardProvider;
    private readonly Player player;
    /// <summary>
    /// The campaign flags are read once and never change. A campaign reward is therefore added only
    /// alongside a mission transition seen by this instance, and only if the flag was true at
    /// construction.
    /// </summary>
    private readonly bool campaignBecomeCompleted;
    private readonly bool campaignBecomeExplored;
    /// <summary>
    /// These three flags start from the progress at construction and are only ever set to true,
    /// which keeps any status reward from being added twice.
    /// </summary>
    private bool isMissionCompleted;
    private bool isMissionExplored;
    private bool isMissionFullDiscovered;

    public MissionRewardApplier(Player player, MissionStatusProgress missionStatusProgress,
        CampaignStatusProgress getCampaignStatusProgress, MissionStash stash, MissionRewardProvider missionRewardProvider)
    {
        this.player = player;
        isMissionCompleted = missionStatusProgress.IsMissionCompleted;
        isMissionExplored = missionStatusProgress.IsMissionExplored;
        isMissionFullDiscovered = missionStatusProgress.IsMissionFullDiscovered;
        campaignBecomeCompleted = getCampaignStatusProgress.CampaignBecomeCompleted;
        campaignBecomeExplored = getCampaignStatusProgress.CampaignBecomeExplored;
        this.missionRewardProvider = missionRewardProvider;
        Stash = stash;
    }

    public MissionStash Stash { get; private set; }

    public void ApplyStash()
    {
        // Wraps the current stash contents with the player as the target, so Apply grants them to
        // the player.
        var stashedReward = new ApplicableReward(Stash.Contents, player);
        stashedReward.Apply();
    }

    public void FillExplorationData(SuccessfulExplorationData successfulExplorationData,
        MissionStatusProgress missionStatusProgress)
    {
        // The node reward is filled first, then the status rewards. FillMissionProgressReward may
        // set isMissionExplored, so CanLeaveMissionSafety reflects the flag after this call's own
        // updates.
        FillNodeExplorationReward(successfulExplorationData);
        FillMissionProgressReward(successfulExplorationData, missionStatusProgress);
        successfulExplorationData.MissionRewardsContainer.CanLeaveMissionSafety = isMissionExplored;
        successfulExplorationData.MissionRewardsContainer.IsMissionFullDiscoveredThisTime =
            missionStatusProgress.IsMissionFullDiscoveredThisTime;
    }

    private MissionApplicableReward CreateMissionProgressApplicableReward(PlayerReward reward)
    {
        var notStashRewardApplicable = new ApplicableReward(reward, player);
        // Status rewards skip the stash: the stash half is a new, empty PlayerReward.
        var stashRewardApplicable = new ApplicableReward(new PlayerReward(), Stash);
        return new MissionApplicableReward(notStashRewardApplicable, stashRewardApplicable);
    }

    private MissionApplicableReward CreateNodeExplorationApplicableReward(PlayerReward reward)
    {
        // The stash decides the split: GetNotStashReward goes to the player and GetStashReward
        // goes into the stash.
        var notStashRewardApplicable = new ApplicableReward(Stash.GetNotStashReward(reward), player);
        var stashRewardApplicable = new ApplicableReward(Stash.GetStashReward(reward), Stash);
        return new MissionApplicableReward(notStashRewardApplicable, stashRewardApplicable);
    }

    private MissionProgressReward CreateMissionProgressStatusReward(MissionStatus status)
    {
        // Stays null for an unhandled status. After the error is logged, the returned
        // MissionProgressReward carries a null ApplicableReward.
        MissionApplicableReward applicableReward = null;

        switch (status)
        {
            case MissionStatus.Completed:
                applicableReward = CreateMissionProgressApplicableReward(missionRewardProvider.CompletionReward);
                break;
            case MissionStatus.FullyDiscovered:
                applicableReward =
                    CreateMissionProgressApplicableReward(missionRewardProvider.MissionFullDiscoveryReward);
                break;
            case MissionStatus.Explored:
                applicableReward = CreateMissionProgressApplicableReward(missionRewardProvider.RegularReward);
                break;
            default:
                Logger.LogError($"Can't handle status {status}");
                break;
        }
        
        return new MissionProgressReward(status, applicableReward);
    }

    private MissionProgressReward CreateCampaignProgressRewards(MissionStatus campaignStatus)
    {
        // Campaign rewards exist only for Completed and FullyDiscovered; any other status is
        // logged and yields a null ApplicableReward.
        MissionApplicableReward applicableReward = null;

        switch (campaignStatus)
        {
            case MissionStatus.Completed:
                applicableReward = CreateMissionProgressApplicableReward(missionRewardProvider.CampaignCompletionReward);
                break;
            case MissionStatus.FullyDiscovered:
                applicableReward = CreateMissionProgressApplicableReward(missionRewardProvider.CampaignFullDiscoveredReward);
                break;
            default:
                Logger.LogError($"Can't handle status {campaignStatus}");
                break;
        }

        return new MissionProgressReward(campaignStatus, applicableReward);
    }

    private void FillMissionProgressReward(SuccessfulExplorationData successfulExplorationData,
        MissionStatusProgress missionStatusProgress)
    {
        var missionProgressRewards = new System.Collections.Generic.List<MissionProgressReward>();
        var campaignProgressRewards = new System.Collections.Generic.List<MissionProgressReward>();

        // Each block fires only when a flag changes from false to true. Example: the flag is false
        // at start and progress now reports explored, so one Explored reward is added; the next
        // call finds the flag already true and adds none.
        if (missionStatusProgress.IsMissionExplored && !isMissionExplored)
        {
            isMissionExplored = true;
            missionProgressRewards.Add(CreateMissionProgressStatusReward(MissionStatus.Explored));
        }

        // Completion and full discovery both set IsTimeToShowRateUsPopup. The matching campaign
        // reward goes into its own list, but only if that campaign flag was true when this object
        // was built.
        if (missionStatusProgress.IsMissionCompleted && !isMissionCompleted)
        {
            isMissionCompleted = true;
            player.IsTimeToShowRateUsPopup = true;
            missionProgressRewards.Add(CreateMissionProgressStatusReward(MissionStatus.Completed));
            if (campaignBecomeCompleted)
            {
                campaignProgressRewards.Add(CreateCampaignProgressRewards(MissionStatus.Completed));
            }
        }

        if (missionStatusProgress.IsMissionFullDiscovered && !isMissionFullDiscovered)
        {
            isMissionFullDiscovered = true;
            player.IsTimeToShowRateUsPopup = true;
            missionProgressRewards.Add(CreateMissionProgressStatusReward(MissionStatus.FullyDiscovered));
            if (campaignBecomeExplored)
            {
                campaignProgressRewards.Add(CreateCampaignProgressRewards(MissionStatus.FullyDiscovered));
            }
        }

        // Both arrays are always assigned, and they are empty when no flag changed. The mission
        // list keeps the order Explored, Completed, FullyDiscovered for whichever of them fired.
        successfulExplorationData.MissionRewardsContainer.MissionProgressReward =
            missionProgressRewards.ToArray();  
        successfulExplorationData.MissionRewardsContainer.CampaignProgressReward = 
            campaignProgressRewards.ToArray();   
    }

    private void FillNodeExplorationReward(SuccessfulExplorationData successfulExplorationData)
    {
        PlayerReward explorationReward = successfulExplorationData.ExplorationReward;
        successfulExplorationData.MissionRewardsContainer.NodeExplorationReward =
            CreateNodeExplorationApplicableReward(explorationReward);
    }
}
