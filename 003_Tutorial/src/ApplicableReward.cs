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

    private ApplicableReward(PlayerReward value)
    {
        Value = value;
    }

    /// <summary>
    /// A new reward of nothing, that goes nowhere.
    /// </summary>
    public static ApplicableReward Empty
    {
        get { return new ApplicableReward(new PlayerReward()); }
    }

    /// <summary>
    /// A reward that was applied elsewhere: it is shown, and applying it does nothing.
    /// </summary>
    public static ApplicableReward Applied(PlayerReward value)
    {
        return new ApplicableReward(value);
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
