/*
 * Builds the rank-reward step for one arena. CollectRankReward runs when the action is built,
 * before the popup appears. The sequence then shows the popup and waits for its close callback to
 * satisfy the finish condition. Without a takeable reward it returns ExecutingAction.Empty.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;

public sealed class ArenaRankRewardNotification : LocationNotification
{
    private readonly IArena arena;

    public ArenaRankRewardNotification(IArena arena)
    {
        this.arena = arena;
    }

    public override ExecutingAction GetNotificationExecutingAction()
    {
        ExecutingAction notificationAction = ExecutingAction.Empty;

        if (arena.PlayerRank.CanTakeRankReward)
        {
            ApplicableReward reward = arena.PlayerRank.CollectRankReward();
            var sequenceFinishedCondition = new ExecutingActionFinishCondition();
            var sequenceActions = new ExecutingAction[]
            {
                new FunctionalityAction(
                    () => PopupManager.ShowArenaRankReward(reward, arena, sequenceFinishedCondition.GainSatisfaction)),
                new WaitConditionAction(sequenceFinishedCondition)
            };
            notificationAction = ExecutingAction.CreateSequence(sequenceActions);
        }

        return notificationAction;
    }
}
