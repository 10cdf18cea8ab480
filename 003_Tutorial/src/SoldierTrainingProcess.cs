using System.Collections.Generic;
using Dranera.Troopers.Common;

/// <summary>
/// Class contains all methods needed during training process.
/// </summary>
public sealed class SoldierTrainingProcess
{
    #region Private fields
    private readonly SoldierClass soldierClass;
    private readonly PlayerSoldierProgress soldierProgress;
    private readonly IInventoryReadAccess<TrainingBadge> badgesInventory;
    #endregion

    #region Public API
    /// <summary>
    /// Thin wrapper around soldierProgress.Training, adding inventory counts and class checks.
    /// </summary>
    public SoldierTrainingProcess(PlayerSoldierProgress soldierProgress, SoldierClass soldierClass, IInventoryReadAccess<TrainingBadge> badgesInventory)
    {
        this.soldierProgress = soldierProgress;
        this.soldierClass = soldierClass;
        this.badgesInventory = badgesInventory;
    }

    /// <summary>
    /// Gets a value indicating whether soldier reached max level in a rank.
    /// </summary>
    public bool IsSoldierHaveMaxLevelInRank
    {
        get
        {
            // Uses exact equality, so it is true only at MaxLevelForRank itself.
            return soldierProgress.Level == soldierProgress.MaxLevelForRank;
        }
    }

    /// <summary>
    /// Gets a value indicating whether any badges were selected.
    /// </summary>
    public bool HasSelectedBadges
    {
        get
        {
            var selectedBadges = soldierProgress.Training.SelectedBadges;
            return selectedBadges.Count > 0;
        }
    }

    /// <summary>
    /// Gets a value indicating whether soldier's training reached max level.
    /// </summary>
    public bool IsTrainingReachesMaxLevel
    {
        get
        {
            return soldierProgress.Training.IsMaximizeSoldierLevelInRank();
        }
    }

    /// <summary>
    /// Gets a value indicating the count of selected training badge slots currently used.
    /// </summary>
    public int TrainigSlotsUsedCount
    {
        get 
        {
            var selectedBadges = soldierProgress.Training.SelectedBadges;
            return selectedBadges.Count;
        }
    }

    /// <summary>
    /// Gets price of training.
    /// </summary>
    public Price GetTrainPrice()
    {
        return soldierProgress.Training.GetTrainPrice();
    }

    /// <summary>
    /// Gets a list of badges in the inventory.
    /// </summary>
    public List<InventoryItemStack<TrainingBadge>> GetInventoryBadges()
    {
        // Returns only the counts not already chosen for training; for example, 5 owned with 2
        // selected gives 3, and stacks that reach 0 are left out.
        var allInventoryBadges = badgesInventory.GetItemStacks();
        var inventoryBadges = new List<InventoryItemStack<TrainingBadge>>();
        foreach (var badge in allInventoryBadges)
        {
            var count = badge.Count - GetSelectedBadgesCount(badge.Item);
            if (count > 0)
            {
                inventoryBadges.Add(new InventoryItemStack<TrainingBadge>(badge.Item, count));
            }
        }
        return inventoryBadges;
    }

    /// <summary>
    /// Gets a value indicating whether the badge is a special badge for particular soldier's class.
    /// </summary>
    public bool IsSpecialBadgeForSoldier(TrainingBadge badge)
    {
        // Only a SpecialTrainingBadge whose specialization equals this soldier's class counts as
        // special.
        if (badge is SpecialTrainingBadge)
        {
            var specialBadge = (SpecialTrainingBadge)badge;
            return specialBadge.BadgeSpecialization == soldierClass;
        }
        return false;
    }

    /// <summary>
    /// Gets a value indicating whether any empty slot is avaialable or corresponding badge slot is available.
    /// </summary>
    public bool HasEmptyOrCorrespondingSlot(TrainingBadge badge)
    {
        // While the variety limit is not reached any badge can go in; once it is, only badges
        // identical to a selected one can.
        if(soldierProgress.Training.IsMaxBadgesVarietySelected)
        {
            var selectedBadges = soldierProgress.Training.SelectedBadges;
            foreach (var badgeStack in selectedBadges)
            {
                if (badgeStack.Item.IsIdentical(badge))
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Selects the train badge.
    /// </summary>
    public void SelectTrainingBadge(TrainingBadge badge)
    {
        soldierProgress.Training.SelectTrainingBadge(badge);
    }

    /// <summary>
    /// Deselects the badge.
    /// </summary>
    public void DeselectTrainingBadge(TrainingBadge badge)
    {
        soldierProgress.Training.DeselectTrainingBadge(badge);
    }

    /// <summary>
    /// Deselects all badges of the same stack.
    /// </summary>
    public void DeselectTrainingBadgesStack(TrainingBadge badge)
    {
        soldierProgress.Training.DeselectTrainingBadgesStack(badge);
    }

    /// <summary>
    /// Apply training process.
    /// </summary>
    public void Train()
    {
        soldierProgress.Training.Train();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Gives the count of the first identical selected stack, or 0 when none exists.
    /// </summary>
    private int GetSelectedBadgesCount(TrainingBadge badge)
    {
        var selectedBadges = this.soldierProgress.Training.SelectedBadges;
        foreach (var badgeStack in selectedBadges)
        {
            if (badgeStack.Item.IsIdentical(badge))
            {
                return badgeStack.Count;
            }
        }
        return 0;
    }
    #endregion
}
