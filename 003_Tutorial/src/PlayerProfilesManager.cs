/*
 * Supplies player profiles: the local player's is built fresh from in-memory data, others come
 * from the server through a cache that reuses an entry for up to five minutes. Both dictionaries
 * are keyed by player id and written together only in the request's success handler, so a key in
 * the fetch-time dictionary always has a profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

/// <summary>
/// Manages local cache of the player profiles. Can update cache.
/// </summary>
public class PlayerProfilesManager
{
    /// <summary>
    /// 5 * 60 = 300 seconds, compared against elapsed server time in GetPlayerProfile.
    /// </summary>
    private const float PROFILE_EXPIRE_TIMEOUT = 5 * 60.0f;

    private readonly IPlayerComponent playerComponent;
    private readonly Player player;

    private Dictionary<string, DateTime> profilesCache;
    private Dictionary<string, PlayerProfile> playerProfiles;

    public PlayerProfilesManager(IPlayerComponent playerComponent, Player player)
    {
        this.playerComponent = playerComponent;
        this.player = player;

        profilesCache = new Dictionary<string, DateTime>();
        playerProfiles = new Dictionary<string, PlayerProfile>();
    }

    public PlayerProfile GetCurrentPlayerProfile()
    {
        // Flattens every mission of every difficulty of every story campaign, so fully discovered
        // missions are counted across all of them.
        var storyMissions = player.PvEProgress.StoryCampaigns.SelectMany(storyCampaign => storyCampaign.CampaignDifficulties.SelectMany(difficulty => difficulty.Missions));
        // TopSoldiers orders soldiers by rating highest first (the comparer compares s2 to s1),
        // keeps at most six and maps signature to rating; ratings 10, 30, 20 give 30, 20, 10.
        var currentPlayerProfileData = new Dranera.Troopers.Common.PlayerProfileData
        {
            AvatarSoldierSignature = player.Army.BestSoldier,
            Name = player.Identity.Name,
            Experience = player.Stats.TotalExperience,
            ArmyRating = player.Army.GetSoldiers().Sum(s => s.Rating),
            FullyDiscoveredStoryMissions = storyMissions.Count(m => m.IsFullyDiscovered),
            ArenaBestRank = player.PvPProgress.ArenaBestRankData,
            TopSoldiers = player.Army.GetSoldiers().OrderBy((s1, s2) => s2.Rating.CompareTo(s1.Rating)).Take(6).ToDictionary(k => k.Passport.Signature, v => v.Rating),
            SoldiersCount = player.Army.GetSoldiers().Count
        };

        var playerProfile = new PlayerProfile(currentPlayerProfileData);
        return playerProfile;
    }

    public void GetPlayerProfile(string playerId, Action<PlayerProfile> onReceivedAction)
    {
        // A fresh entry calls the callback at once, before this method returns. A missing or older
        // entry (say fetched 301 seconds ago) goes to the server, and the callback runs later,
        // when the request succeeds.
        if (profilesCache.ContainsKey(playerId) && (ServerTime.UtcNow - profilesCache[playerId]).TotalSeconds < PROFILE_EXPIRE_TIMEOUT)
        {
            onReceivedAction(playerProfiles[playerId]);
        }
        else
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            var operation = playerComponent.GetPlayerProfile(playerId);
            operation.Succeeded += (PlayerProfileReceivedEventArgs args) =>
                                        {
                                            PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

                                            var playerProfile = new PlayerProfile(args.PlayerProfileData);
                                            profilesCache[playerId] = ServerTime.UtcNow;
                                            playerProfiles[playerId] = playerProfile;

                                            onReceivedAction(playerProfile);
                                        };
            operation.Send();
        }
    }
}
