/*
 * Training badge restricted to a soldier class, read from its SpecialTrainingBadgeIdentity. It
 * extends the rarity ordering so that badges of equal rarity are then ordered by class, and its
 * text form appends the class after the rarity.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Unity;

public sealed class SpecialTrainingBadge : TrainingBadge
{
    public SpecialTrainingBadge(SpecialTrainingBadgeIdentity bageIdentity)
        : base(bageIdentity)
    {
    }

    public SoldierClass BadgeSpecialization
    {
        get
        {
            var identity = (SpecialTrainingBadgeIdentity)Identity;
            return identity.SoldierClass;
        }
    }

    public override int CompareTo(TrainingBadge other)
    {
        int result = base.CompareTo(other);
        if (result == 0)
        {
            if (other.IsSpecialBadge())
            {
                SoldierClass otherClass = other.GetSpecialization();
                return BadgeSpecialization.CompareTo(otherClass);
            }

            // Against a non-special badge of equal rarity, this one sorts first.
            return -1;
        }

        return result;
    }

    public override string ToString()
    {
        return string.Format("Badge_{0}{1}", Rarity, this.BadgeSpecialization);
    }
}
