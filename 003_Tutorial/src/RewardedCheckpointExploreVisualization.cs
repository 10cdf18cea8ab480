/*
 * Shows the rewards earned at an explored checkpoint, then reports completion. If there is no
 * node, mission-progress or campaign-progress reward, Start raises Visualized at once. Otherwise a
 * single sequence runs node reward effects, a 0.5 s wait and the reward application, then a
 * mission-progress popup and a campaign-progress popup. After that comes an optional fade and
 * mission exit, and finally Visualized. Any part with nothing to do becomes ExecutingAction.Empty.
 * Each popup step holds the sequence until its close callback fires, and Stop breaks the sequence
 * wherever it stands.
 */
using Dranera.Unity;

public sealed class RewardedCheckpointExploreVisualization : CheckpointExploreVisualization
{
    private const float NODE_EXPLORATION_REWARD_VISUALIZATION_DURATION = 0.5f;
    /// <summary>
    /// Passed as the normalized effect duration for every reward effect built from
    /// GetRewardCollectVisualizationSettings.
    /// </summary>
    private const float VIZUALIZATION_NORMALIZED_DURATION = 0.5f;
    private const float FADE_IN_DELAY = 0.5f;
    private const float FADE_IN_DURATION = 0.4f;

    private readonly PivotInfo checkpointPivot;
    private readonly CamerasFadeController fadeController;
    private readonly StashRewardCollectVisualization stashRewardCollectVisualization;
    private readonly MissionRewardsContainer rewards;

    private ExecutingAction executionProcess;

    public RewardedCheckpointExploreVisualization(PivotInfo checkpointPivot, CamerasFadeController fadeController, StashRewardCollectVisualization stashRewardCollectVisualization, MissionRewardsContainer rewards)
    {
        this.checkpointPivot = checkpointPivot;
        this.fadeController = fadeController;
        this.stashRewardCollectVisualization = stashRewardCollectVisualization;
        this.rewards = rewards;
    }

    public override void Start()
    {
        if (HasAnyRewards())
        {
            ExecuteVisualizationFlow();
        }
        else
        {
            OnVisualized();
        }
    }

    private bool HasAnyRewards()
    {
        // The node reward is checked through its IsEmpty flag, the other two through container
        // flags. The mission-leave check is not included, so the leave step runs only when at
        // least one reward exists.
        return HasNodeExplorationReward() || rewards.HasMissionProgressRewards || rewards.HasCampaignProgressRewards;
    }

    public override void Stop()
    {
        if (executionProcess != null)
        {
            executionProcess.Break();
            executionProcess = null;
        }
    }

    private void ExecuteVisualizationFlow()
    {
        // The order is fixed: node reward, mission popup, campaign popup, leave step, then
        // OnVisualized. When the mission is left, LeaveMission runs before Visualized is raised.
        var actions = new ExecutingAction[]
        {
            GetNodeExplorationRewardVisualization(),
            GetMissionProgressRewardVisualization(),
            GetCampaignProgressRewardVisualization(),
            GetAfterRewardVisualizationAction(),
            new FunctionalityAction(OnVisualized),
        };

        executionProcess = ExecutingAction.ExecuteSequence(actions);
    }

    private ExecutingAction GetNodeExplorationRewardVisualization()
    {
        if (HasNodeExplorationReward())
        {
            // Effects start first, then after 0.5 s the reward is applied, so the visuals lead the
            // actual change.
            var actions = new ExecutingAction[]
            {
                new FunctionalityAction(VisualizeNodeExplorationReward),
                new WaitForSecondsAction(NODE_EXPLORATION_REWARD_VISUALIZATION_DURATION),
                new FunctionalityAction(ApplyNodeExplorationReward)
            };
            return ExecutingAction.CreateSequence(actions);
        }
        else
        {
            return ExecutingAction.Empty;
        }
    }

    private ExecutingAction GetMissionProgressRewardVisualization()
    {
        if (rewards.HasMissionProgressRewards)
        {
            // The condition is only satisfied in the popup's close callback. WaitConditionAction
            // holds the sequence until then, so the campaign popup cannot open while this one is
            // showing.
            var condition = new ExecutingActionFinishCondition();
            var actions = new ExecutingAction[]
            {
                new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput),
                new FunctionalityAction(() =>
                {
                    PopupManager.ShowMissionReward(rewards.MissionProgressReward, () =>
                    {
                        condition.GainSatisfaction();
                    });
                }),
                new WaitConditionAction(condition),
            };
            return ExecutingAction.CreateSequence(actions);
        }
        else
        {
            return ExecutingAction.Empty;
        }
    }

    private ExecutingAction GetCampaignProgressRewardVisualization()
    {
        if (rewards.HasCampaignProgressRewards)
        {
            var condition = new ExecutingActionFinishCondition();
            var actions = new ExecutingAction[]
            {
                new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput),
                new FunctionalityAction(() =>
                {
                    PopupManager.ShowCampaignReward(rewards.CampaignProgressReward, () =>
                    {
                        condition.GainSatisfaction();
                    });
                }),
                new WaitConditionAction(condition),
            };
            return ExecutingAction.CreateSequence(actions);
        }
        else
        {
            return ExecutingAction.Empty;
        }
    }

    private ExecutingAction GetAfterRewardVisualizationAction()
    {
        // Leaving requires both flags to be true.
        if (CanLeaveMission())
        {
            // Input stays off through the 0.5 s wait and 0.4 s fade, then comes back just before
            // LeaveMission, about 0.9 s after this step begins.
            var actions = new ExecutingAction[]
            {
                new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.DisableInput),
                new WaitForSecondsAction(FADE_IN_DELAY),
                new FunctionalityAction(FadeIn),
                new WaitForSecondsAction(FADE_IN_DURATION),
                new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput),
                new FunctionalityAction(LeaveMission),
            };
            return ExecutingAction.CreateSequence(actions);
        }
        else
        {
            return ExecutingAction.Empty;
        }
    }

    private bool HasNodeExplorationReward()
    {
        var reward = rewards.NodeExplorationReward;
        return !reward.IsEmpty;
    }

    private void VisualizeNodeExplorationReward()
    {
        // The player-applicable part gets the common effects with a hint; the stash part goes to
        // the stash visualization without one.
        VisualizeGuaranteedRewardCollect(rewards.NodeExplorationReward.PlayerApplicableReward.Value);
        VisualizeStashRewardCollect(rewards.NodeExplorationReward.StashApplicableReward.Value);
    }

    private void VisualizeGuaranteedRewardCollect(Dranera.Troopers.Common.PlayerReward reward)
    {
        var rewardCollectVisualizationSettings = GetRewardCollectVisualizationSettings(reward, showHint: true);
        LazyPersistentSingleton<CommonRewardCollectVisualization>.Instance.VisualizeCollect(reward, rewardCollectVisualizationSettings);

        // Every consumable stack plays a collect sound keyed by its item name, so two consumable
        // stacks play two sounds; other item types play none here.
        foreach (var stack in reward.InventoryItems)
        {
            if (stack.ItemIdentity is Dranera.Troopers.Common.ConsumableItemIdentity)
            {
                Dranera.Troopers.Common.ConsumableItemIdentity consumableItemIdentity = (Dranera.Troopers.Common.ConsumableItemIdentity)stack.ItemIdentity;
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectConsumableSFXKey(consumableItemIdentity.ItemName));
            }
        }
    }

    private void VisualizeStashRewardCollect(Dranera.Troopers.Common.PlayerReward reward)
    {
        var rewardCollectVisualizationSettings = GetRewardCollectVisualizationSettings(reward, showHint: false);
        stashRewardCollectVisualization.VisualizeCollect(reward, rewardCollectVisualizationSettings);
    }

    private RewardCollectVisualizationSettings GetRewardCollectVisualizationSettings(Dranera.Troopers.Common.PlayerReward reward, bool showHint)
    {
        // All effects start from the checkpoint pivot's position.
        return new RewardCollectVisualizationSettings(reward, checkpointPivot.Position, VIZUALIZATION_NORMALIZED_DURATION, showHint);
    }

    private void ApplyNodeExplorationReward()
    {
        var nodeExplorationReward = rewards.NodeExplorationReward;
        nodeExplorationReward.ApplyReward();
    }

    private bool CanLeaveMission()
    {
        return rewards.CanLeaveMissionSafety && rewards.IsMissionFullDiscoveredThisTime;
    }

    private void FadeIn()
    {
        fadeController.FadeInOverlay(FADE_IN_DURATION);
    }

    private void LeaveMission()
    {
        // The cast throws InvalidCastException if the current location is not a
        // MissionBattleLocation.
        var location = (MissionBattleLocation)GameContext.Game.CurrentLocation;
        location.LeaveMission();
    }
}
