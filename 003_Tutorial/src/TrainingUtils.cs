using System;
using Dranera.Troopers.Common;

/// <summary>
/// Extension helpers that pick a badge's icon sprite name and test or read its class
/// specialization.
/// </summary>
public static class TrainingUtils
{
    private const string TRAINING_BADGE_ICON_PREFIX = "TrainBadge";
    private const string DEFAULT_BADGE_SPRITE_NAME = "All";

    /// <summary>
    /// Special badges yield the prefix plus their class name; any other badge yields TrainBadgeAll.
    /// </summary>
    public static string GetSpriteName(this TrainingBadge badge)
    {
        if (badge is SpecialTrainingBadge)
        {
            var specialbadge = (SpecialTrainingBadge)badge;
            return TRAINING_BADGE_ICON_PREFIX + (specialbadge).BadgeSpecialization;
        }

        return TRAINING_BADGE_ICON_PREFIX + DEFAULT_BADGE_SPRITE_NAME;
    }

    public static bool IsSpecialBadge(this TrainingBadge badge)
    {
        // Tests the identity type, whereas GetSpriteName and the class overload test the badge's
        // own type, so a plain TrainingBadge holding a special identity counts as special here
        // only.
        return badge.Identity is SpecialTrainingBadgeIdentity;
    }

    public static bool IsSpecialBadge(this TrainingBadge badge, SoldierClass soldierClass)
    {
        if (badge is SpecialTrainingBadge)
        {
            var specialbadge = (SpecialTrainingBadge)badge;
            return specialbadge.BadgeSpecialization == soldierClass;
        }

        return false;
    }

    public static SoldierClass GetSpecialization(this TrainingBadge badge)
    {
        // An identity of another type turns the cast failure into an InvalidOperationException
        // naming that type.
        try
        {
            var specialbadge = (SpecialTrainingBadgeIdentity)badge.Identity;
            return specialbadge.SoldierClass;
        }
        catch (InvalidCastException)
        {
            throw new InvalidOperationException(string.Format("Specified badge with identity {0} doesn't has any specialization.", badge.Identity.GetType()));
        }
    }
}
