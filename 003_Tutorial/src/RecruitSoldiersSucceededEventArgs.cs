/*
 * Carries recruitment results, each a soldier passport with a count, plus a flag saying whether
 * one soldier was recruited. The flag is passed in separately rather than computed from the list.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class RecruitSoldiersSucceededEventArgs : System.EventArgs
{
    public RecruitSoldiersSucceededEventArgs(IList<RecruitmentResultData> recruitmentResult, bool isOneSoldierRecruited)
    {
        RecruitmentResult = recruitmentResult;
        IsOneSoldierRecruited = isOneSoldierRecruited;
    }

    public IList<RecruitmentResultData> RecruitmentResult { get; private set; }

    public bool IsOneSoldierRecruited { get; private set; }
}
