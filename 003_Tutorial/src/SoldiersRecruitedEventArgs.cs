/*
 * Event data for a finished recruitment: the per-copy summary of recruited soldiers, the reward
 * earned from duplicates, and whether only one soldier was recruited.
 */
using System;
using System.Collections.Generic;

public sealed class SoldiersRecruitedEventArgs : EventArgs
{
    public SoldiersRecruitedEventArgs(IList<RecruitedSoldier> recruitedSoldiersSummary, ApplicableReward reward, bool isOneSoldierRecruited)
    {
        RecruitedSoldiersSummary = recruitedSoldiersSummary;
        DraftReward = reward;
        IsOneSoldierRecruited = isOneSoldierRecruited;
    }

    public IList<RecruitedSoldier> RecruitedSoldiersSummary { get; private set; }

    public ApplicableReward DraftReward { get; private set; }

    public bool IsOneSoldierRecruited { get; private set; }
}
