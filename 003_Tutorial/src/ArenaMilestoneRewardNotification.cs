/*
 * Builds the reward step for one arena's achieved score milestone. The reward is read when the
 * action is built. The sequence shows the popup and then waits until its close callback satisfies
 * the finish condition, so following steps do not start while the popup is open. An empty reward
 * yields ExecutingAction.Empty.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;

public sealed class ArenaMilestoneRewardNotification : LocationNotification
{
    private readonly IArena arena;

    public ArenaMilestoneRewardNotification(IArena arena)
    {
        this.arena = arena;
    }

    public override ExecutingAction GetNotificationExecutingAction()
    {
        ApplicableReward reward = arena.ScoreMilestonesProvider.AchievedMilestoneReward;

        if (!reward.Value.IsEmpty())
        {
            var sequenceFinishedCondition = new ExecutingActionFinishCondition();
            var sequenceActions = new ExecutingAction[]
            {
                new FunctionalityAction(
                    () => PopupManager.ShowArenaMilestoneReward(reward, arena, sequenceFinishedCondition.GainSatisfaction)),
                new WaitConditionAction(sequenceFinishedCondition)
            };

            return ExecutingAction.CreateSequence(sequenceActions);
        }

        return ExecutingAction.Empty;
    }
}
