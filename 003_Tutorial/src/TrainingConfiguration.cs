using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// The client's view of the shared training rules; GameConfigProvider keeps one per game config
/// version.
/// </summary>
public sealed class TrainingConfiguration : TrainingConfigurationBase
{
    public TrainingConfiguration(ClientGameConfig clientGameConfig)
        : base(clientGameConfig)
    {
    }

    /// <summary>
    /// The experience that the badges give a soldier of the class.
    /// </summary>
    public int GetTrainingExperienceAmount(IList<InventoryItemStack<TrainingBadge>> badges, SoldierClass soldierClass)
    {
        return badges.Sum(stack => GetTrainingExperienceAmount(stack.Item, soldierClass) * stack.Count);
    }

    /// <summary>
    /// The experience that one badge gives a soldier of the class: a special badge of the soldier's
    /// class gives it times the special badge multiplier.
    /// </summary>
    public int GetTrainingExperienceAmount(TrainingBadge badge, SoldierClass soldierClass)
    {
        double experience = GetTrainingExperienceAmount(badge.Rarity);
        if (badge.IsSpecialBadge(soldierClass))
        {
            experience *= SpecialTrainingBadgeExperienceMultiplier;
        }

        return (int)Math.Round(experience);
    }
}
