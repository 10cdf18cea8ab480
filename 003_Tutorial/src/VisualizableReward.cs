using System.Collections.Generic;
using Dranera.Troopers.Common;

/// <summary>
/// A reward as a reward view shows it: the player reward's components, and the arena score when
/// the reward comes from an arena battle.
/// </summary>
public sealed class VisualizableReward
{
    public VisualizableReward(PlayerReward reward)
        : this(reward, 0)
    {
    }

    public VisualizableReward(ArenaReward arenaReward)
        : this(new PlayerReward(0, 0, 0, arenaReward.GloryPoints), arenaReward.Score)
    {
    }

    private VisualizableReward(PlayerReward reward, int arenaScore)
    {
        AssertUtils.NotNull(reward, "reward");
        Reward = reward;
        ArenaScore = arenaScore;
    }

    public PlayerReward Reward { get; private set; }

    public int ArenaScore { get; private set; }

    public IList<VisualizableRewardComponent> Components
    {
        get
        {
            var components = Reward.GetComponents();
            if (ArenaScore != 0)
            {
                components.Add(VisualizableRewardComponent.ArenaScore);
            }

            return components;
        }
    }

    public bool IsEmpty()
    {
        return Components.Count == 0;
    }

    /// <summary>
    /// The amount of a resource component (not of the items).
    /// </summary>
    public int GetAmount(VisualizableRewardComponent component)
    {
        switch (component)
        {
            case VisualizableRewardComponent.Gold:
                return Reward.Gold;
            case VisualizableRewardComponent.Cash:
                return Reward.Cash;
            case VisualizableRewardComponent.Experience:
                return Reward.Experience;
            case VisualizableRewardComponent.GloryPoints:
                return Reward.GloryPoints;
            case VisualizableRewardComponent.ArenaScore:
                return ArenaScore;
            default:
                throw new System.ArgumentException(string.Format("The reward component {0} has no amount.", component), "component");
        }
    }
}
