// Stand-in for the game's server: start-up, account, player, energy, tutorial and ads routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Utils;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// The server address, device registration and login (with the configuration when the
    /// client's versions differ), Google sign-in (Game Center's never succeeds), and the player's own
    /// routes.
    /// </summary>
    internal sealed class AccountRoutes
    {
        private const string ValidNameRegex = @"^([\w\-.\[\]]+\s?)*$";
        private const int MaxNameLength = 13;
        private const string GoogleAuthCodePrefix = "playgames:";
        private static readonly TimeSpan SocialLoginTokenLifetime = TimeSpan.FromDays(30);

        private readonly GameServerHost host;
        private readonly GameData data;

        public AccountRoutes(GameServerHost host)
        {
            this.host = host;
            data = host.Data;
            host.AddRoute("GET", "/services/serverurl/{version}", GetServerUrl, false);
            host.AddRoute("POST", "/api/account/device/register", Register, false);
            host.AddRoute("POST", "/api/account/device/login", Login, false);
            host.AddRoute("POST", "/api/account/google/login", GoogleLogin, false);
            host.AddRoute("POST", "/api/account/gamecenter/login", GameCenterLogin, false);
            host.AddRoute("POST", "/api/account/google/connect", GoogleConnect);
            host.AddRoute("POST", "/api/account/gamecenter/connect", GameCenterConnect);
            host.AddRoute("POST", "/api/players/validatename", ValidateName);
            host.AddRoute("POST", "/api/players/rename", Rename);
            host.AddRoute("POST", "/api/players/reset", ResetProgress);
            host.AddRoute("GET", "/api/players/profile/{playerId}", GetProfile);
            host.AddRoute("POST", "/api/players/energy/synchronize", SynchronizeEnergy);
            host.AddRoute("POST", "/api/players/energy/refill", RefillEnergy);
            host.AddRoute("POST", "/api/players/energy/increase", IncreaseEnergy);
            host.AddRoute("POST", "/api/players/tutorial/update/{part}", UpdateTutorial);
            host.AddRoute("POST", "/api/ads/reward/chest", ApplyAdChestReward);
        }

        /// <summary>
        /// Not wrapped: the client reads ServerUrlData itself. The game's address is this server.
        /// </summary>
        private Reply GetServerUrl(RouteRequest request)
        {
            return Reply.Unwrapped(new JObject
            {
                { "Uri", host.Url },
                { "IsProduction", false },
                { "CompressRequestContentSizeThreshold", 0 },
                {
                    "LoggingData", new JObject
                    {
                        { "LocalLoggerData", new JObject { { "LevelMin", "Debug" } } },
                        { "RemoteLoggerData", new JObject { { "LevelMin", "Error" }, { "SupportedClientVersions", new JArray() }, { "MessagesToFilter", new JArray() } } },
                        { "CanSendLogReports", false },
                        { "LogGroups", new JArray() },
                    }
                },
            });
        }

        private Reply Register(RouteRequest request)
        {
            var dto = request.Body<RegisterRequestDTO>(ApiErrorCode.InvalidRegisterRequestData);
            if (string.IsNullOrEmpty(dto.DeviceId))
            {
                throw new ApiException(ApiErrorCode.InvalidRegisterRequestData, "The device id is missing.");
            }

            if (host.FindByDevice(dto.DeviceId) != null)
            {
                throw new ApiException(ApiErrorCode.DeviceAlreadyExist, "The device is already registered.");
            }

            var name = dto.Name == null ? null : dto.Name.Trim();
            if (!IsValidName(name))
            {
                throw new ApiException(ApiErrorCode.InvalidRegisterRequestData, "Invalid army name.");
            }

            var player = host.Register(dto.DeviceId, name, dto.Country, request.Now);
            var response = new RegistrationResponseDTO { Player = player.ToDto(request.Now) };
            FillConfigs(response, dto);
            return Reply.Ok(response);
        }

        private Reply Login(RouteRequest request)
        {
            var dto = request.Body<LoginRequestDTO>(ApiErrorCode.InvalidLoginRequestData);
            var player = host.FindByDevice(dto.DeviceId);
            if (player == null)
            {
                throw new ApiException(ApiErrorCode.PlayerNotFound, "No player is registered with this device.");
            }

            host.IssueToken(player);
            var response = new LoginResponseDTO { Player = player.ToDto(request.Now), IsAccountChanged = false };
            FillConfigs(response, dto);
            return Reply.Ok(response);
        }

        /// <summary>
        /// Logs in the player linked to the Google account: by the login token that its connect gave,
        /// or by the account that the auth code names. The device keeps its own player: IsAccountChanged
        /// tells the client that this is another.
        /// </summary>
        private Reply GoogleLogin(RouteRequest request)
        {
            var dto = request.Body<GoogleLoginRequestDTO>(ApiErrorCode.InvalidLoginRequestData);
            PlayerState player;
            if (!string.IsNullOrEmpty(dto.LoginToken))
            {
                player = host.Players.FirstOrDefault(item => item.Google != null && item.Google.LoginToken == dto.LoginToken && item.Google.LoginTokenExpirationDate > request.Now);
                if (player == null)
                {
                    throw new ApiException(ApiErrorCode.InvalidSocialLoginToken, "The login token is unknown or expired.");
                }
            }
            else
            {
                string googleId = ReadGoogleId(dto.AuthCode);
                if (googleId == null)
                {
                    throw new ApiException(ApiErrorCode.InvalidLoginRequestData, "The auth code names no Google player.");
                }

                player = FindByGoogleId(googleId);
                if (player == null)
                {
                    throw new ApiException(ApiErrorCode.PlayerNotFound, "No player is linked to this Google account.");
                }
            }

            host.IssueToken(player);
            var response = new LoginResponseDTO { Player = player.ToDto(request.Now), IsAccountChanged = player != host.FindByDevice(dto.DeviceId) };
            FillConfigs(response, dto);
            return Reply.Ok(response);
        }

        /// <summary>
        /// Links the Google account that the auth code names to the player (with no code, as the client
        /// sends while it keeps a login token, the account that the player has already), unless another
        /// player has it; the answer carries a new login token.
        /// </summary>
        private Reply GoogleConnect(RouteRequest request)
        {
            var dto = request.Body<GoogleConnectRequestDTO>(ApiErrorCode.InvalidSocialConnectRequestDTO);
            var player = request.Player;
            bool isLinked = player.Google != null && player.Google.InternalId == dto.SocialId;
            string googleId = ReadGoogleId(dto.AuthCode) ?? (isLinked ? dto.SocialId : null);
            if (googleId == null)
            {
                throw new ApiException(ApiErrorCode.InvalidSocialCredentials, "The auth code names no Google player.");
            }

            var other = FindByGoogleId(googleId);
            if (other != null && other != player)
            {
                throw new ApiException(ApiErrorCode.SocialAccountConnectedToAnotherArmy, "The Google account is linked to another army.")
                {
                    Error = new SocialConnectResponseError { DeviceArmyName = player.Name, SocialAccountArmyName = other.Name },
                };
            }

            player.Google = new SocialConnectionDTO
            {
                InternalId = googleId,
                LoginToken = Guid.NewGuid().ToString("N"),
                LoginTokenExpirationDate = request.Now + SocialLoginTokenLifetime,
            };
            return Reply.Ok(new SocialConnectResponseDTO { SocialConnection = player.Google });
        }

        /// <summary>
        /// No Game Center account is ever verified here, so its login never finds a player.
        /// </summary>
        private Reply GameCenterLogin(RouteRequest request)
        {
            throw new ApiException(ApiErrorCode.InvalidSocialLoginToken, "Game Center sign-in is not available.");
        }

        private Reply GameCenterConnect(RouteRequest request)
        {
            throw new ApiException(ApiErrorCode.InvalidSocialCredentials, "Game Center sign-in is not available.")
            {
                Error = new SocialConnectResponseError { DeviceArmyName = request.Player.Name, SocialAccountArmyName = string.Empty },
            };
        }

        private Reply ValidateName(RouteRequest request)
        {
            var name = request.Body<string>(ApiErrorCode.CannotRename).Trim();
            if (!IsValidName(name))
            {
                throw new ApiException(ApiErrorCode.CannotRename, "Invalid army name.");
            }

            return Reply.Ok(name);
        }

        private Reply Rename(RouteRequest request)
        {
            var player = request.Player;
            var name = request.Body<string>(ApiErrorCode.CannotRename).Trim();
            if (!IsValidName(name))
            {
                throw new ApiException(ApiErrorCode.CannotRename, "Invalid army name.");
            }

            if (!player.Pay(PriceType.Gold, data.Player.GetRenamePriceGold(player.RenamesCount + 1)))
            {
                throw new ApiException(ApiErrorCode.CannotRename, "Not enough gold to rename.");
            }

            player.Name = name;
            player.RenamesCount++;
            return Reply.Ok(name);
        }

        private Reply ResetProgress(RouteRequest request)
        {
            request.Player.Reset(request.Now);
            return Reply.Empty();
        }

        private Reply GetProfile(RouteRequest request)
        {
            var player = host.FindById(request.Value("playerId"));
            if (player == null)
            {
                return GetOpponentProfile(request.Value("playerId"));
            }

            var ratings = player.Soldiers.Select(soldier => new { soldier.Signature, Rating = BattleSimulator.GetRating(data, soldier) })
                .OrderByDescending(item => item.Rating).ToList();
            var profile = new PlayerProfileData
            {
                Name = player.Name,
                Experience = player.Experience,
                AvatarSoldierSignature = ratings.Select(item => item.Signature).FirstOrDefault(),
                ArmyRating = ratings.Sum(item => item.Rating),
                SoldiersCount = player.Soldiers.Count,
                FullyDiscoveredStoryMissions = player.MissionsProgress.Count(item => item.IsFullyDiscovered && data.PvEConfig.StoryCampaigns.Any(campaign => campaign.Id == item.CampaignId)),
                ArenaBestRank = new ArenaBestRankData
                {
                    ArenaConfigurationId = player.RanksHistory.ArenaConfigurationId,
                    ArenaRank = player.RanksHistory.BestRank,
                    ArenaRelativeRank = player.RanksHistory.BestRelativeRank,
                },
                TopSoldiers = ratings.Take(3).Select(item => new KeyValuePair<SoldierSignature, int>(item.Signature, item.Rating)).ToList(),
            };
            return Reply.Ok(profile);
        }

        /// <summary>The profile of an arena opponent that the server made up for a player (its army is its squad).</summary>
        private Reply GetOpponentProfile(string opponentId)
        {
            var opponent = host.Players.SelectMany(item => item.Arenas.Values).Where(arena => arena.Opponents != null)
                .SelectMany(arena => arena.Opponents).FirstOrDefault(item => item.Id == opponentId);
            if (opponent == null)
            {
                throw new ApiException(ApiErrorCode.PlayerNotFound, "No such player.");
            }

            var ratings = opponent.Soldiers.Select(soldier => new PlayerState.SoldierState
            {
                Id = soldier.Id,
                Signature = new SoldierSignature(soldier.Rarity, soldier.Class, soldier.Specialization),
                Rank = soldier.Rank,
                Experience = soldier.Experience,
            }).Select(soldier => new { soldier.Signature, Rating = BattleSimulator.GetRating(data, soldier) }).OrderByDescending(item => item.Rating).ToList();
            var profile = new PlayerProfileData
            {
                Name = opponent.Name,
                Experience = opponent.Experience,
                AvatarSoldierSignature = opponent.AvatarSoldierSignature,
                ArmyRating = ratings.Sum(item => item.Rating),
                SoldiersCount = ratings.Count,
                ArenaBestRank = new ArenaBestRankData(),
                TopSoldiers = ratings.Take(3).Select(item => new KeyValuePair<SoldierSignature, int>(item.Signature, item.Rating)).ToList(),
            };
            return Reply.Ok(profile);
        }

        private Reply SynchronizeEnergy(RouteRequest request)
        {
            return Reply.Ok(request.Player.GetEnergyDto(request.Now));
        }

        /// <summary>
        /// Fills the energy up to the maximum with an energy refill from the inventory, or for its
        /// price in gold.
        /// </summary>
        private Reply RefillEnergy(RouteRequest request)
        {
            var player = request.Player;
            int missing = player.MaxEnergy - player.GetEnergy(request.Now);
            if (missing <= 0)
            {
                throw new ApiException(ApiErrorCode.CannotRefillEnergy, "The energy is full.");
            }

            UseConsumableOrGold(player, ConsumableItemName.EnergyRefill, ApiErrorCode.CannotRefillEnergy);
            player.ChangeEnergy(missing, request.Now);
            return Reply.Empty();
        }

        private Reply IncreaseEnergy(RouteRequest request)
        {
            var player = request.Player;
            UseConsumableOrGold(player, ConsumableItemName.EnergyIncrease, ApiErrorCode.CannotIncreaseEnergy);
            player.ChangeEnergy(data.Consumables.EnergyIncreaseAmount, request.Now);
            return Reply.Empty();
        }

        private Reply UpdateTutorial(RouteRequest request)
        {
            var part = request.Value("part");
            if (data.GameConfig.TutorialPartsConfig.All(item => item.Name != part))
            {
                throw new ApiException(ApiErrorCode.CannotUpdateTutorialProgress, "Unknown tutorial part " + part);
            }

            if (!request.Player.TutorialProgress.Contains(part))
            {
                request.Player.TutorialProgress.Add(part);
            }

            return Reply.Empty();
        }

        /// <summary>
        /// The reward for a watched video: the configured chest, at most once per frequency period
        /// and up to the daily limit.
        /// </summary>
        private Reply ApplyAdChestReward(RouteRequest request)
        {
            var reward = request.Player.ChestAdReward;
            var now = request.Now;
            if (reward.DayStartedAt.Date != now.Date)
            {
                reward.DayStartedAt = now.Date;
                reward.DailyRewardsCount = 0;
            }

            if (reward.DailyRewardsCount >= data.Ads.GetDailyRewardsLimit(AdRewardName.Chest)
                || (reward.LastRewardedAt != default(DateTime) && reward.LastRewardedAt + data.Ads.GetAdRewardFrequency(AdRewardName.Chest) > now))
            {
                throw new ApiException(ApiErrorCode.CannotApplyAdReward, "The ad reward is not available yet.");
            }

            request.Player.AddItem(data.Ads.GetChestReward(), 1);
            reward.LastRewardedAt = now;
            reward.DailyRewardsCount++;
            reward.Advance++;
            return Reply.Empty();
        }

        private void UseConsumableOrGold(PlayerState player, ConsumableItemName itemName, ApiErrorCode errorCode)
        {
            if (!player.TakeItems(new ConsumableItemIdentity(itemName), 1)
                && !player.Pay(PriceType.Gold, data.Shop.GetConsumableItemPriceGold(itemName)))
            {
                throw new ApiException(errorCode, "Neither " + itemName + " nor gold for it.");
            }
        }

        /// <summary>
        /// A configuration goes with the answer only when the client holds another version of it.
        /// </summary>
        private void FillConfigs(RegistrationResponseDTO response, LoginRequestDTO request)
        {
            response.GameConfig = request.GameConfigVersion == data.GameConfig.Version ? null : data.GameConfig;
            response.PvEConfig = request.PvEConfigVersion == data.PvEConfig.Version ? null : data.PvEConfig;
            response.PresentationConfig = request.PresentationConfigVersion == data.PresentationConfig.Version ? null : data.PresentationConfig;
        }

        private PlayerState FindByGoogleId(string googleId)
        {
            return host.Players.FirstOrDefault(item => item.Google != null && item.Google.InternalId == googleId);
        }

        /// <summary>
        /// The Google player id that the Play Games stand-in's server auth code names ("playgames:" and
        /// the id), or null.
        /// </summary>
        private static string ReadGoogleId(string authCode)
        {
            return authCode != null && authCode.StartsWith(GoogleAuthCodePrefix, StringComparison.Ordinal) && authCode.Length > GoogleAuthCodePrefix.Length
                ? authCode.Substring(GoogleAuthCodePrefix.Length)
                : null;
        }

        private static bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= MaxNameLength && Regex.IsMatch(name, ValidNameRegex);
        }
    }
}
