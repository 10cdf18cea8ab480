using System.Collections.Generic;
using Dranera.Troopers.Common;

/// <summary>
/// A reward together with whom it goes to (the player, or the mission's stash). Screens show the
/// value first and apply it when the player collects it; a reward is applied once.
/// </summary>
public sealed class ApplicableReward
{
    private readonly IApplicableRewardSource rewardSource;
    private bool isApplied;

    public ApplicableReward(PlayerReward value, IApplicableRewardSource rewardSource)
    {
        AssertUtils.NotNull(value, "value");
        AssertUtils.NotNull(rewardSource, "rewardSource");

        Value = value;
        this.rewardSource = rewardSource;
    }

    private ApplicableReward()
    {
        Value = new PlayerReward();
    }

    /// <summary>
    /// A new reward of nothing, that goes nowhere.
    /// </summary>
    public static ApplicableReward Empty
    {
        get { return new ApplicableReward(); }
    }

    public PlayerReward Value { get; private set; }

    public IList<VisualizableRewardComponent> Components
    {
        get { return Value.GetComponents(); }
    }

    public void Apply()
    {
        if (isApplied || rewardSource == null)
        {
            return;
        }

        isApplied = true;
        rewardSource.ApplyReward(Value);
    }
}
