/*
 * Looks up localized hint texts in one translation category, either by a fixed key or by a key
 * built from a value. Some hints insert a localized name into a formatted translation. The class
 * holds no state.
 */
using Dranera.Troopers.Common;

/// <summary>
/// The hints that screens show when an action is not possible or an item is chosen.
/// </summary>
public static class HintLocUtils
{
    /// <summary>
    /// Every lookup below uses this category, so all hint keys must exist under it.
    /// </summary>
    private const string Category = "Hints";

    public static string GetConsumableSelectedHint(ConsumableItem consumable)
    {
        // A null consumable gives the empty-slot hint instead of reading its name.
        return consumable == null
            ? Loc.GetTranslation(Category, "EmptyConsumableSlot")
            : Loc.GetFormatedTranslation(Category, "ConsumableSelected", consumable.Name.GetLocalizedName());
    }

    public static string GetEmptySquadHint()
    {
        return Loc.GetTranslation(Category, "EmptySquad");
    }

    public static string GetEquipmentGroupEmptyHint(EquipmentGroup group)
    {
        // The key is "EquipmentGroupEmpty" followed by the group's type, so each group type needs
        // its own entry under the category.
        return Loc.GetTranslation(Category, string.Format("EquipmentGroupEmpty{0}", group.Identity.GroupType));
    }

    public static string GetFreeChestNotAvailableHint()
    {
        return Loc.GetTranslation(Category, "FreeChestNotAvailable");
    }

    public static string GetInDevelopmentHint()
    {
        return Loc.GetTranslation(Category, "InDevelopment");
    }

    public static string GetInventoryMedalSelectedHint(Medal medal)
    {
        // The key depends on the medal type, in the same way as the equipment group hint, so each
        // medal type needs its own entry.
        return Loc.GetTranslation(Category, string.Format("InventoryMedalSelected{0}", medal.Type));
    }

    public static string GetInventoryTrainingBadgeSelectedHint(TrainingBadge badge)
    {
        // The badge's rarity is inserted into the formatted hint by its localized name.
        return Loc.GetFormatedTranslation(Category, "InventoryTrainingBadgeSelected", badge.Rarity.GetLocalizedName());
    }

    public static string GetLockedDifficultyHint()
    {
        return Loc.GetTranslation(Category, "LockedDifficulty");
    }

    public static string GetMissionLockedHint()
    {
        return Loc.GetTranslation(Category, "MissionLocked");
    }

    public static string GetNoAliveSoldiersHint()
    {
        return Loc.GetTranslation(Category, "NoAliveSoldiers");
    }

    public static string GetNotFullSquadHint()
    {
        return Loc.GetTranslation(Category, "NotFullSquad");
    }

    public static string GetRankUpRequiredMedalsLackedHint()
    {
        return Loc.GetTranslation(Category, "RankUpRequiredMedalsLacked");
    }

    public static string GetRequireHigherSoldierRarityHint(EquipmentItem equipmentItem)
    {
        // The hint names the item's rarity, which is inserted as the format argument.
        return Loc.GetFormatedTranslation(Category, "RequireHigherSoldierRarity", equipmentItem.Rarity.GetLocalizedName());
    }

    /// <summary>
    /// Built like the other fixed-key hints, though its name lacks the Hint suffix.
    /// </summary>
    public static string GetRequiresStrongerBattleSquad()
    {
        return Loc.GetTranslation(Category, "RequiresStrongerBattleSquad");
    }

    public static string GetSlotAlreadyEquippedHint()
    {
        return Loc.GetTranslation(Category, "SlotAlreadyEquipped");
    }

    public static string GetSoldierHasMaxRankHint()
    {
        return Loc.GetTranslation(Category, "SoldierHasMaxRank");
    }
}
