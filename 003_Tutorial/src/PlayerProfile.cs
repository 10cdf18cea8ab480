/*
 * Read-only view over PlayerProfileData for profile display. Most values pass straight through.
 * Level and experience figures are derived from total experience via a PlayerConfiguration,
 * obtained from a new GameConfigProvider on every access, and the best arena rank is turned into
 * localized text.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class PlayerProfile
{
    private Dranera.Troopers.Common.PlayerProfileData profileData;

    public PlayerProfile(Dranera.Troopers.Common.PlayerProfileData profileData)
    {
        this.profileData = profileData;
    }

    public string Avatar
    {
        get
        {
            return this.profileData.AvatarSoldierSignature.ToString();
        }
    }

    public string Name
    {
        get
        {
            return this.profileData.Name;
        }
    }

    public int Level
    {
        get
        {
            var playerConfig = this.PlayerConfiguration;
            // Recomputed from total experience on every read rather than stored.
            return playerConfig.GetLevel(this.profileData.Experience);
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            var playerConfig = this.PlayerConfiguration;
            // Reads Level, so one IsMaxLevel call obtains the player configuration twice.
            return playerConfig.IsMaxLevel(this.Level);
        }
    }

    public int ExperienceInLevel
    {
        get
        {
            var playerConfig = this.PlayerConfiguration;
            return playerConfig.GetExperienceInLevel(this.profileData.Experience);
        }
    }

    public int MaxExperienceInLevel
    {
        get
        {
            var playerConfig = this.PlayerConfiguration;
            // Also derived from total experience, not from Level.
            return playerConfig.GetMaxExperienceInLevel(this.profileData.Experience);
        }
    }

    public int ArmyRating
    {
        get
        {
            return this.profileData.ArmyRating;
        }
    }

    public int SoldiersCount
    {
        get
        {
            return this.profileData.SoldiersCount;
        }
    }

    public int FullyDiscoveredStoryMissions
    {
        get
        {
            return this.profileData.FullyDiscoveredStoryMissions;
        }
    }

    public string BestArenaRank
    {
        get
        {
            // Stays the locked-rank text when no arena configuration ID is set, or when one is set
            // but neither rank has a value.
            var bestRank = Loc.GetTranslation("PvPScreen", "LockedRank");
            if (!string.IsNullOrEmpty(this.profileData.ArenaBestRank.ArenaConfigurationId))
            {
                // An absolute rank takes precedence over a relative one when both are present.
                if (this.profileData.ArenaBestRank.ArenaRank.HasValue)
                {
                    bestRank = Loc.GetFormatedTranslation("PvPScreen", "AbsoluteRankValueFormat", this.profileData.ArenaBestRank.ArenaRank.Value);
                }
                else if (this.profileData.ArenaBestRank.ArenaRelativeRank.HasValue)
                {
                    // The relative rank is scaled to a percentage and rounded up: 0.123 becomes
                    // 12.3, then 13.
                    var percentage = UnityEngine.Mathf.CeilToInt((float)this.profileData.ArenaBestRank.ArenaRelativeRank.Value * 100f);
                    bestRank = Loc.GetFormatedTranslation("PvPScreen", "RelativeRankValueFormat", percentage);
                }
            }

            return bestRank;
        }
    }

    public IEnumerable<KeyValuePair<SoldierSignature, int>> BestSoldiers
    {
        get
        {
            return this.profileData.TopSoldiers;
        }
    }

    private PlayerConfiguration PlayerConfiguration
    {
        get
        {
            return new GameConfigProvider().PlayerConfiguration;
        }
    }
}
