// Stand-in for the game's server: the game configuration it serves and the rules it reads from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Utils;

namespace GameServer
{
    /// <summary>
    /// The three configuration files that ship with the client (003_Tutorial/Resources/Configuration),
    /// with 001's configuration lookups over them, and the mission maps the server builds for them.
    /// </summary>
    public sealed class GameData
    {
        public const string GameConfigurationFile = "GameConfiguration.json";
        public const string PvEConfigurationFile = "PvEConfiguration.json";
        public const string PresentationConfigurationFile = "PresentationConfiguration.json";

        private static readonly string RelativeConfigurationDirectory = Path.Combine("003_Tutorial", "Resources", "Configuration");

        public GameData(string configurationDirectory)
        {
            AssertUtils.NotEmpty(configurationDirectory, "configurationDirectory");
            GameConfig = WireJson.Deserialize<ClientGameConfig>(File.ReadAllText(Path.Combine(configurationDirectory, GameConfigurationFile)));
            PvEConfig = WireJson.Deserialize<ClientPvEConfig>(File.ReadAllText(Path.Combine(configurationDirectory, PvEConfigurationFile)));
            PresentationConfig = WireJson.Deserialize<ClientPresentationConfig>(File.ReadAllText(Path.Combine(configurationDirectory, PresentationConfigurationFile)));

            Player = new PlayerRules(GameConfig);
            Soldiers = new SoldierRules(GameConfig);
            Skills = new SkillRules(GameConfig);
            Equipment = new EquipmentRules(GameConfig);
            Shop = new ShopRules(GameConfig);
            Training = new TrainingRules(GameConfig);
            PvE = new PvERules(GameConfig);
            PvP = new PvPConfigurationBase(GameConfig);
            Army = new ArmyRules(GameConfig);
            Consumables = new ConsumableRules(GameConfig);
            Offers = new OfferRules(GameConfig);
            Ads = new AdRules(GameConfig);
            MedalParts = new MedalPartRules(GameConfig);
        }

        public ClientGameConfig GameConfig { get; private set; }

        public ClientPvEConfig PvEConfig { get; private set; }

        public ClientPresentationConfig PresentationConfig { get; private set; }

        public IPlayerConfigurationBase Player { get; private set; }

        public ISoldierConfigurationBase Soldiers { get; private set; }

        public ISkillConfigurationBase Skills { get; private set; }

        public IEquipmentConfigurationBase Equipment { get; private set; }

        public IShopConfigurationBase Shop { get; private set; }

        public ITrainingConfigurationBase Training { get; private set; }

        public IPvEConfigurationBase PvE { get; private set; }

        public IPvPConfigurationBase PvP { get; private set; }

        public IArmyConfigurationBase Army { get; private set; }

        public ConsumableConfigurationBase Consumables { get; private set; }

        public IOfferConfigurationBase Offers { get; private set; }

        public IAdConfigurationBase Ads { get; private set; }

        public IMedalPartConfigurationBase MedalParts { get; private set; }

        /// <summary>
        /// Looks for 003_Tutorial/Resources/Configuration in the given directory and its parents.
        /// </summary>
        public static string FindConfigurationDirectory(string startDirectory)
        {
            var directory = new DirectoryInfo(startDirectory);
            while (directory != null)
            {
                var candidate = Path.Combine(directory.FullName, RelativeConfigurationDirectory);
                if (File.Exists(Path.Combine(candidate, GameConfigurationFile)))
                {
                    return candidate;
                }

                directory = directory.Parent;
            }

            throw new DirectoryNotFoundException("Can't find " + RelativeConfigurationDirectory + " above " + startDirectory);
        }

        public IEnumerable<ClientCampaignConfig> AllCampaigns
        {
            get { return PvEConfig.StoryCampaigns.Concat(PvEConfig.EventCampaigns).Concat(PvEConfig.RaidCampaigns); }
        }

        public ClientCampaignConfig FindCampaign(string campaignId)
        {
            return AllCampaigns.FirstOrDefault(item => item.Id == campaignId);
        }

        public bool IsRaidCampaign(string campaignId)
        {
            return PvEConfig.RaidCampaigns.Any(item => item.Id == campaignId);
        }

        public int GetLevel(int experience)
        {
            return Player.GetLevel(experience);
        }

        /// <summary>
        /// A soldier's level from its experience, kept inside the levels of its rank.
        /// </summary>
        public int GetSoldierLevel(Rarity rarity, SoldierRank rank, int experience)
        {
            int level = Soldiers.GetLevel(rarity, experience);
            return Math.Min(level, Soldiers.GetMaxLevelForRank(rarity, rank));
        }

        /// <summary>The mission map's columns: wide enough that the map, zoomed in by a double tap, slides sideways.</summary>
        private const int MapWidth = 12;

        /// <summary>
        /// The mission map: a start point, a reward point, a plain point, the battle point and the
        /// finish, with two ways from the start to the battle. The battle's waves are the
        /// mission's enemy summaries.
        /// </summary>
        public MapData CreateMissionMap(string missionId, ClientMissionDifficultyConfig difficultyConfig)
        {
            var reward = new PlayerReward(100 * (1 + (int)difficultyConfig.Difficulty), 0, 10);
            reward.AddInventoryItem(new InventoryItemIdentityStack(new ConsumableItemIdentity(ConsumableItemName.Heal), 1));
            reward.AddInventoryItem(new InventoryItemIdentityStack(new ChestIdentity(ChestName.Free, ChestTier.Common), 1));
            var points = new List<MapPointData>
            {
                new MapPointData { Id = 1 },
                new RewardPointData { Id = 2, Reward = reward },
                new MapPointData { Id = 3 },
                new BattlePointData { Id = 4, BattleId = missionId + "_battle" },
                new MapPointData { Id = 5 },
            };
            var edges = new List<EdgeData> { Edge(1, 2), Edge(1, 3), Edge(2, 4), Edge(3, 4), Edge(4, 5) };
            var positions = new Dictionary<int, int[]> { { 1, new[] { 0, 1 } }, { 2, new[] { 1, 0 } }, { 3, new[] { 1, 2 } }, { 4, new[] { 2, 1 } }, { 5, new[] { 3, 1 } } };
            var tiles = new List<MapTileVisualizationData>();
            for (int width = 0; width < MapWidth; width++)
            {
                for (int depth = 0; depth < 3; depth++)
                {
                    var pointId = positions.Where(item => item.Value[0] == width && item.Value[1] == depth).Select(item => (int?)item.Key).FirstOrDefault();
                    tiles.Add(new MapTileVisualizationData
                    {
                        WidthPosition = width,
                        DepthPosition = depth,
                        DepthOffset = 0,
                        PrefabId = pointId.HasValue ? "tile_path" : "tile_grass",
                        MapPointId = pointId,
                        EnvironmentObjects = new List<EnvironmentObjectData>(),
                    });
                }
            }

            return new MapData
            {
                GraphData = new MapGraphData { Vertexes = points.Select(item => item.Id).ToList(), Edges = edges },
                PointsData = new MapPointsData { StartPointId = 1, FinishPointId = 5, AllPoints = points },
                VisualizationData = new MapVisualizationData { Width = MapWidth, Depth = 3, DefaultZoom = 1, DefaultPositionNormX = 0.5, DefaultPositionNormY = 0.5, Tiles = tiles },
                InteractionObjectsData = new List<InteractionObjectData>
                {
                    new InteractionObjectData { MapPointId = 2, PrefabId = "chest" },
                    new EnemyObjectData { MapPointId = 4, PrefabId = FirstEnemySignature(difficultyConfig), Rating = difficultyConfig.RecommendedTrooperRating, Weapon = FirstWeapon(difficultyConfig) },
                },
            };
        }

        /// <summary>The first enemy's signature, which names the enemy's figure on the map.</summary>
        private static string FirstEnemySignature(ClientMissionDifficultyConfig difficultyConfig)
        {
            var enemy = difficultyConfig.Enemies.Select(item => item.EnemyData).First();
            return new SoldierSignature(enemy.Rarity, enemy.Class, enemy.Specialization).ToString();
        }

        private static SkillName FirstWeapon(ClientMissionDifficultyConfig difficultyConfig)
        {
            return difficultyConfig.Enemies.SelectMany(item => item.EnemyData.MajorSkills).Select(item => item.Name).FirstOrDefault();
        }

        private static EdgeData Edge(int source, int target)
        {
            return new EdgeData { SourceVertexId = source, TargetVertexId = target };
        }

        private sealed class PlayerRules : PlayerConfigurationBase
        {
            public PlayerRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class SoldierRules : SoldierConfigurationBase
        {
            public SoldierRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class SkillRules : SkillConfigurationBase
        {
            public SkillRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class EquipmentRules : EquipmentConfigurationBase
        {
            public EquipmentRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class ShopRules : ShopConfigurationBase
        {
            public ShopRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class TrainingRules : TrainingConfigurationBase
        {
            public TrainingRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class PvERules : PvEConfigurationBase
        {
            public PvERules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class ArmyRules : ArmyConfigurationBase
        {
            public ArmyRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class ConsumableRules : ConsumableConfigurationBase
        {
            public ConsumableRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class OfferRules : OfferConfigurationBase
        {
            public OfferRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class AdRules : AdConfigurationBase
        {
            public AdRules(ClientGameConfig config) : base(config)
            {
            }
        }

        private sealed class MedalPartRules : MedalPartConfigurationBase
        {
            public MedalPartRules(ClientGameConfig config) : base(config)
            {
            }
        }
    }
}
