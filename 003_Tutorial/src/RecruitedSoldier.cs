/*
 * Pairs a recruited soldier's passport with what that recruit contributed, and orders recruits by
 * contribution in descending order, breaking ties by rarity in ascending order.
 */
using System;

public sealed class RecruitedSoldier : IComparable<RecruitedSoldier>
{
    public RecruitedSoldier(ISoldierPassport passport, RecruitedSoldierContribution contribution)
    {
        SoldierPassport = passport;
        Contribution = contribution;
    }

    public ISoldierPassport SoldierPassport { get; private set; }

    public RecruitedSoldierContribution Contribution { get; private set; }

    public int CompareTo(RecruitedSoldier other)
    {
        if (Contribution.CompareTo(other.Contribution) != 0)
        {
            return other.Contribution.CompareTo(Contribution);
        }

        return SoldierPassport.Rarity.CompareTo(other.SoldierPassport.Rarity);
    }
}
