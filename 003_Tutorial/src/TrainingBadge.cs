/*
 * Inventory item for a training badge keyed by TrainingBadgeIdentity. Its rarity comes from the
 * identity, and badges sort by rarity from highest to lowest because the comparison is negated.
 */
using System;
using Dranera.Troopers.Common;

public class TrainingBadge : InventoryItem<TrainingBadgeIdentity>, IComparable<TrainingBadge>
{
    public TrainingBadge(TrainingBadgeIdentity bageIdentity) : base(bageIdentity)
    {
    }

    public Rarity Rarity
    {
        get
        {
            return Identity.BadgeRarity;
        }
    }

    public virtual int CompareTo(TrainingBadge other)
    {
        return -Rarity.CompareTo(other.Rarity);
    }

    public override string ToString()
    {
        return string.Format("Badge_{0}", Rarity);
    }
}
