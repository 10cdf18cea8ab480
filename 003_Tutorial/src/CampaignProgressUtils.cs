/*
 * Maps mission states to star sprite names and builds background resource paths from the campaign
 * type, campaign id, mission id and difficulty. Each path starts with the enum name of the
 * campaign type.
 */
using Assets.Scripts.Campaigns;
using Dranera.Troopers.Common;
using UnityEngine;


public static class CampaignProgressUtils
{
	private const string RAID_MISSION_BACKGROUND_NAME_TEMPLATE = "RaidMission{0}";

    /// <summary>
    /// An unlisted status logs an error and returns an empty name instead of throwing.
    /// </summary>
    public static string GetSpriteName(this MissionStatus status)
    {
        switch (status)
        {
            case MissionStatus.NotCompleted:
                return "StarEmpty";
            case MissionStatus.Completed:
                return "StarSilver";
            case MissionStatus.FullyDiscovered:
                return "StarGold";
            default:
                Logger.LogError(string.Format("No icon configured for mission status {0}.", status));
                return string.Empty;
        }
    }
	
	public static string GetCampaignBackground(string campaignId, CampaignType type)
	{
		return string.Format("{0}/{1}", type, campaignId);
	}

	/// <summary>
	/// Raid paths ignore both ids, so all raid missions of one difficulty share a background. Other
	/// non-elite types glue the difficulty straight onto the mission id, as in
	/// "{type}/{campaignId}/{missionId}{difficulty}".
	/// </summary>
	public static string GetMissionBackground(string campaignId, string missionId, CampaignType type, Difficulty difficulty)
	{
		if (type == CampaignType.EliteMissions) {
			return string.Format("{0}/{1}/{2}", type, campaignId, missionId);
		}
		if (type == CampaignType.Raid) {
			return string.Format("{0}/{1}", type, string.Format(RAID_MISSION_BACKGROUND_NAME_TEMPLATE, difficulty));
		}
		
		return string.Format("{0}/{1}/{2}{3}", type, campaignId, missionId, difficulty);
	}
}
