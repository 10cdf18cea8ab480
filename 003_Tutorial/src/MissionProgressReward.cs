/*
 * Pairs a mission status with the reward attached to it; both values are set once, in the
 * constructor.
 */
using Dranera.Troopers.Common;

public class MissionProgressReward
{
    public MissionProgressReward(MissionStatus missionStatus, MissionApplicableReward missionApplicableReward)
    {
        Status = missionStatus;
        ApplicableReward = missionApplicableReward;
    }

    public MissionStatus Status { get; private set; }
    public MissionApplicableReward ApplicableReward { get; private set; }
}
