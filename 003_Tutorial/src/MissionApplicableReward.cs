/*
 * Pairs the part of a mission reward that goes to the player with the part that goes to the stash,
 * so both can be shown as one reward or applied together.
 */
using Dranera.Troopers.Common;

public sealed class MissionApplicableReward
{
    public MissionApplicableReward(ApplicableReward playerApplicableReward,
        ApplicableReward stashApplicableReward)
    {
        PlayerApplicableReward = playerApplicableReward;
        StashApplicableReward = stashApplicableReward;
    }

    public ApplicableReward PlayerApplicableReward { get; private set; }
    public ApplicableReward StashApplicableReward { get; private set; }
    /// <summary>
    /// Empty only when both halves are empty; a reward placed wholly in the stash still counts as
    /// non-empty.
    /// </summary>
    public bool IsEmpty => PlayerApplicableReward.Value.IsEmpty() && StashApplicableReward.Value.IsEmpty();

    public PlayerReward GetMissionReward()
    {
        // Adds both halves into a new PlayerReward rather than returning either stored value.
        PlayerReward unionReward = new PlayerReward();
        unionReward.Add(PlayerApplicableReward.Value);
        unionReward.Add(StashApplicableReward.Value);
        return unionReward;
    }

    public void ApplyReward()
    {
        PlayerApplicableReward.Apply();
        StashApplicableReward.Apply();
    }
}
