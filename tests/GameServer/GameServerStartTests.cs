/*
 * Runs the account start path against the game server host. The host listens over HTTP on a free
 * port, and an HttpClient posts request DTOs written by the client's serializer. An unknown
 * device's login is refused, the device then registers, and a second login returns the full
 * player. The test checks that player both as a DTO and after mapping it to PlayerData. Post and
 * Read block on their tasks, so every step finishes before the next one starts.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using GameServer;
using Xunit;

namespace Troopers.Tests.GameServer
{
    /// <summary>
    /// A2: the start path against the server stand-in, over plain HTTP on a free port, read and
    /// written by the client's own serializer and mapped to the client's player data.
    /// </summary>
    public class GameServerStartTests
    {
        /// <summary>
        /// One serializer instance writes every request and reads every response.
        /// </summary>
        private static readonly TroopersSerializer Serializer = new TroopersSerializer();

        [Fact]
        public void UnknownDeviceRegistersThenLogsInWithAFullPlayer()
        {
            using (var host = new GameServerHost())
            using (var http = new HttpClient())
            {
                // The host must be started before its Url is used for any request.
                host.Start(GameServerHost.GetFreePort());
                var login = new LoginRequestDTO { DeviceId = "device-a", GameConfigVersion = "INVALID", PvEConfigVersion = "INVALID", PresentationConfigVersion = "INVALID" };

                var unknown = Post(http, host.Url + "/api/account/device/login", login);
                // A device with no player is answered with 409 Conflict and an error body carrying
                // PlayerNotFound, not with an empty success.
                Assert.Equal(HttpStatusCode.Conflict, unknown.StatusCode);
                Assert.Equal(ApiErrorCode.PlayerNotFound, Serializer.Deserialize<ResponseError>(Read(unknown)).Code);

                var registration = new RegisterRequestDTO { DeviceId = "device-a", Name = "Bravo Team", Country = "DE", GameConfigVersion = "INVALID" };
                var registered = Serializer.Deserialize<ResponseOk<RegistrationResponseDTO>>(Read(Post(http, host.Url + "/api/account/device/register", registration))).Content;
                Assert.Equal("Bravo Team", registered.Player.Name);
                Assert.NotNull(registered.GameConfig);

                // The second login sends the game config version received at registration. Its
                // response is expected to leave out the game config and still send the PvE config,
                // whose requested version stays "INVALID".
                login.GameConfigVersion = registered.GameConfig.Version;
                var response = Post(http, host.Url + "/api/account/device/login", login);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                var content = Serializer.Deserialize<ResponseOk<LoginResponseDTO>>(Read(response)).Content;
                var player = content.Player;
                PlayerData entity = player.ToEntity();
                Assert.Null(content.GameConfig);
                Assert.NotNull(content.PvEConfig);
                Assert.Equal(registered.Player.Id, entity.Id);
                Assert.False(string.IsNullOrEmpty(player.AuthToken));
                // A fresh login is expected to issue a new auth token, different from the one
                // given at registration.
                Assert.NotEqual(registered.Player.AuthToken, player.AuthToken);
                Assert.True(player.Energy.Amount > 0);
                Assert.NotNull(player.Energy.Timer);
                Assert.Equal(3, player.Army.Soldiers.Count());
                Assert.All(player.Army.Soldiers, soldier => Assert.NotNull(soldier.PvPCooldownTimer));
                Assert.NotEmpty(player.Inventory.SlotItems);
                Assert.NotNull(player.SocialConnections);
                Assert.Equal(3, player.PvEProgress.SquadSetup.Soldiers.Count);
                Assert.NotEmpty(player.PvEProgress.StoryCampaigns);
                Assert.NotEmpty(player.PvEProgress.EventCampaigns);
                Assert.NotEmpty(player.PvEProgress.RaidCampaigns);
                Assert.NotNull(player.PvEProgress.FullyDiscoveredMissions);
                Assert.NotNull(player.PvPProgress.RanksHistory);
                Assert.All(player.PvPProgress.Arenas, arena => Assert.NotNull(arena.SquadSetup.Soldiers));
                Assert.Contains(player.ChestSaleProgress.Slots, slot => slot is FreeChestSaleSlotDTO);
                Assert.Contains(player.DraftCardSaleProgress.Slots, slot => slot is FreeDraftCardSaleSlotDTO);
                Assert.NotEmpty(player.EquipmentSaleProgress.Slots);
                Assert.NotNull(player.EquipmentSaleProgress.Timer);
                Assert.NotEmpty(player.OfferProgress.VisibleOffers);
                Assert.NotEmpty(player.AdRewards.Rewards);
                Assert.NotNull(player.TutorialProgress);
                Assert.Null(entity.CurrentMissionData);
            }
        }

        /// <summary>
        /// The body's runtime type is passed to the serializer, because the parameter's declared
        /// type is only object. The call blocks on Result until the response arrives.
        /// </summary>
        private static HttpResponseMessage Post(HttpClient http, string url, object body)
        {
            var json = Serializer.Serialize(body, body.GetType());
            return http.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
        }

        /// <summary>
        /// This blocks until the whole response body has been read as a string.
        /// </summary>
        private static string Read(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}
