/*
 * Round-trips wire objects through Newtonsoft.Json with settings matching the client's, and checks
 * the pipe-joined Data string of the login and register forms. ClientSettings builds the settings,
 * and its SettablePropertiesResolver decides which properties travel: only those with a setter,
 * public or private. Each round trip serializes, deserializes with fresh settings and compares
 * fields. Those fields include a polymorphic price and log parameters, which rely on the type
 * names that TypeNameHandling.Auto writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xunit;

namespace Troopers.Tests.SharedLibrary
{
    /// <summary>
    /// L10: the wire classes as the client's JSON settings carry them, and the signed login form.
    /// </summary>
    public class WireContractTests
    {
        [Fact]
        public void LoginResponseRoundTripsWithTheClientsSettings()
        {
            // The extra ticks give a seven-digit fraction of a second, so the date format must
            // keep full tick precision for the round trip to compare equal.
            var serverTime = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc).AddTicks(1234567);
            var gameConfig = new ClientGameConfig { Version = "7" };
            gameConfig.PlayerLevelsConfig.Add(new PlayerLevelConfig { Level = 2, RequiredExperience = 100, MaxEnergy = 35 });
            // A PriceInDraftCardParts is stored where a general price is declared, so reading it
            // back needs a type name in the JSON.
            gameConfig.ShopConfig.DraftCardSalesConfig.Add(new DraftCardSaleSlotConfig { CardName = DraftCardName.Rare, CardPrice = new PriceInDraftCardParts(DraftCardPartName.Rare, 10) });
            var response = new ResponseOk<LoginResponseDTO>(new LoginResponseDTO
            {
                Player = new PlayerDTO { Name = "Wolves", Gold = 12, TutorialProgress = new[] { "Recruit" } },
                GameConfig = gameConfig,
                IsAccountChanged = true
            })
            {
                ServerTime = serverTime,
                HasNewOffers = true
            };

            string json = JsonConvert.SerializeObject(response, ClientSettings());
            var read = JsonConvert.DeserializeObject<ResponseOk<LoginResponseDTO>>(json, ClientSettings());

            Assert.Contains("\"2024-05-06T07:08:09.1234567Z\"", json);
            // No PvEConfig entry reaches the text: the response never sets one, and the settings
            // drop both null values and properties without a setter.
            Assert.DoesNotContain("PvEConfig", json);
            Assert.Equal(serverTime, read.ServerTime);
            Assert.True(read.HasNewOffers && read.Content.IsAccountChanged);
            Assert.Equal("Wolves", read.Content.Player.Name);
            Assert.Equal(new[] { "Recruit" }, read.Content.Player.TutorialProgress);
            Assert.Equal("7", read.Content.GameConfig.Version);
            Assert.Equal(35, Assert.Single(read.Content.GameConfig.PlayerLevelsConfig).MaxEnergy);
            // The price comes back as the derived type because TypeNameHandling.Auto wrote its
            // type name where it differs from the declared one.
            var price = Assert.IsType<PriceInDraftCardParts>(Assert.Single(read.Content.GameConfig.ShopConfig.DraftCardSalesConfig).CardPrice);
            Assert.Equal(10, price.Amount);
            Assert.Equal(DraftCardPartName.Rare, price.PartName);
        }

        [Fact]
        public void SimulationRoundTripsWithSoldierIdentitiesAndPositions()
        {
            var target = new SoldierIdentity(1, Camp.Defender);
            var wave = new BattleWaveInfo(1);
            // One attacker at fighter index 0; PlaceSquad gives it a start position before
            // serializing.
            wave.PlaceSquad(new SquadInfo(Camp.Attacker, 1), new[] { new SoldierInfo(new SoldierIdentity(1, Camp.Attacker), new SoldierSignature(Rarity.Rare, SoldierClass.Sniper, SoldierSpecialization.Spec2), 80, 0) });
            var damage = new DamageLog(1) { HitsCount = 1 };
            damage.AddItem(new DamageLogItem(target, 30, false) { ThrowToPosition = new Position(9, 2) });
            var parameters = new LogParameters();
            // Log parameters are keyed by LogKey and hold values of different types: here one is
            // an identity and one is a damage log.
            parameters.SetParameter(LogKey.Target, target);
            parameters.SetParameter(LogKey.Damage, damage);
            var simulation = new SimulationInfo(42, wave);
            simulation.AddActionLog(new ActionLog(new SoldierIdentity(1, Camp.Attacker), ActionName.WeaponAttack, 2, parameters));

            string json = JsonConvert.SerializeObject(simulation, ClientSettings());
            var read = JsonConvert.DeserializeObject<SimulationInfo>(json, ClientSettings());

            Assert.Equal(42, read.Seed);
            Assert.Equal(1, read.BattleWaveInfo.WaveIndex);
            SoldierInfo soldier = read.BattleWaveInfo.GetSoldier(new SoldierIdentity(1, Camp.Attacker));
            // The start position that PlaceSquad gave the soldier survives the round trip.
            Assert.Equal(new Position(0, 5), soldier.StartPosition);
            Assert.Equal(SoldierClass.Sniper, soldier.Class);
            ActionLog log = Assert.Single(read.ActionLogs);
            Assert.Equal(new SoldierIdentity(1, Camp.Attacker), log.SoldierId);
            // Parameters are read back by key as the expected type.
            Assert.Equal(target, log.Parameters.GetParameter<SoldierIdentity>(LogKey.Target));
            // GetItem finds the damage item by target identity and index; here it takes the first
            // item for the target.
            DamageLogItem hit = log.Parameters.GetParameter<DamageLog>(LogKey.Damage).GetItem(target, 0);
            Assert.Equal(30, hit.Amount);
            Assert.Equal(new Position(9, 2), hit.ThrowToPosition);
        }

        [Fact]
        public void SignedLoginFormCoversEveryField()
        {
            var login = new LoginRequestDTO
            {
                DeviceId = "device",
                BundleId = "bundle",
                ClientVersion = "1.2",
                GameConfigVersion = "g7",
                PvEConfigVersion = "p3",
                PresentationConfigVersion = "s4",
                PushWooshHardwareId = "hw",
                ApplicationStore = ApplicationStoreName.Google
            };
            var register = new RegisterRequestDTO { DeviceId = "device", Name = "Wolves", Country = "NZ" };

            // Data joins the fields with '|' in declaration order, with the store written by its
            // name.
            Assert.Equal("device|bundle|1.2|g7|p3|s4|hw|Google", login.Data);
            // Register fields left unset become empty slots, the store shows as Apple when none
            // was set, and the name and country follow after the login fields.
            Assert.Equal("device|||||||Apple|Wolves|NZ", register.Data);
        }

        /// <summary>
        /// The client's serializer settings (TroopersSerializer): type names where the declared type
        /// differs, no nulls, the common date format, private default constructors. The wire classes
        /// keep their state behind private setters, so the resolver (the client's
        /// CanWritePropertiesOnlyResolver) writes those and leaves out properties with no setter.
        /// </summary>
        private static JsonSerializerSettings ClientSettings()
        {
            // Null values are dropped, type names are written only where the runtime type differs
            // from the declared one, and private parameterless constructors may be used.
            return new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                NullValueHandling = NullValueHandling.Ignore,
                DateFormatString = Constants.DateTimeFormat,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ContractResolver = new SettablePropertiesResolver()
            };
        }

        private sealed class SettablePropertiesResolver : DefaultContractResolver
        {
            /// <summary>
            /// Properties judged not writable are removed entirely, so they are neither written nor
            /// read.
            /// </summary>
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).Where(property => property.Writable).ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                var propertyInfo = member as PropertyInfo;
                // A property counts as writable when it has any setter, private ones included,
                // because GetSetMethod(true) also returns non-public setters. Fields keep the
                // default judgement.
                property.Writable = propertyInfo == null ? property.Writable : propertyInfo.GetSetMethod(true) != null;
                return property;
            }
        }
    }
}
