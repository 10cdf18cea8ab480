using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// The parts of a reward as the screens show them: a reward has a component for each resource it
/// gives and one for its inventory items.
/// </summary>
public static class RewardUtils
{
    /// <summary>
    /// The components in display order: gold, cash, items, experience, glory points.
    /// </summary>
    public static IList<VisualizableRewardComponent> GetComponents(this PlayerReward reward)
    {
        var components = new List<VisualizableRewardComponent>();
        if (reward.Gold != 0)
        {
            components.Add(VisualizableRewardComponent.Gold);
        }

        if (reward.Cash != 0)
        {
            components.Add(VisualizableRewardComponent.Cash);
        }

        if (reward.InventoryItems.Any())
        {
            components.Add(VisualizableRewardComponent.InventoryItems);
        }

        if (reward.Experience != 0)
        {
            components.Add(VisualizableRewardComponent.Experience);
        }

        if (reward.GloryPoints != 0)
        {
            components.Add(VisualizableRewardComponent.GloryPoints);
        }

        return components;
    }

    public static bool HasComponent(this PlayerReward reward, VisualizableRewardComponent component)
    {
        return reward.GetComponents().Contains(component);
    }

    public static bool IsEmpty(this PlayerReward reward)
    {
        return reward.GetComponents().Count == 0;
    }

    /// <summary>
    /// True when the reward gives gold, cash or glory points.
    /// </summary>
    public static bool IsResourceReward(this PlayerReward reward)
    {
        return reward.Gold != 0 || reward.Cash != 0 || reward.GloryPoints != 0;
    }

    public static string GetSpriteName(this VisualizableRewardComponent component)
    {
        switch (component)
        {
            case VisualizableRewardComponent.Gold:
                return "IconCoin";
            case VisualizableRewardComponent.Cash:
                return "IconCash";
            case VisualizableRewardComponent.GloryPoints:
                return "IconBattlepoints";
            default:
                return string.Format("Icon{0}", component);
        }
    }

    /// <summary>
    /// The key of the component's name in the "PopupMisc" terms.
    /// </summary>
    public static string GetLocalizationKey(this VisualizableRewardComponent component)
    {
        return string.Format("{0}RewardName", component);
    }
}
