// Stand-in for the game's server: one registered player kept in memory, and the PlayerDTO built from it.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// A player's whole state: resources, energy, army, inventory, progress and the running mission.
    /// Every change goes through these members so the DTO the client reads always follows from it.
    /// </summary>
    public sealed class PlayerState
    {
        private readonly GameData data;

        public PlayerState(GameData data, string id, string name, string country, DateTime now)
        {
            this.data = data;
            Id = id;
            Name = name;
            Country = country;
            RegistrationDate = now;
            Random = new Random(StableSeed(id));
            Reset(now);
        }

        public string Id { get; private set; }

        public string AuthToken { get; set; }

        public string Name { get; set; }

        public string Country { get; private set; }

        /// <summary>
        /// The linked Google account (its id, and the login token that its connect gave), or null.
        /// </summary>
        public SocialConnectionDTO Google { get; set; }

        public DateTime RegistrationDate { get; private set; }

        public int RenamesCount { get; set; }

        public int Cash { get; set; }

        public int Gold { get; set; }

        public int GloryPoints { get; set; }

        public int Experience { get; private set; }

        public Random Random { get; private set; }

        public List<SoldierState> Soldiers { get; private set; }

        public List<InventoryItemIdentityStack> Inventory { get; private set; }

        public List<string> TutorialProgress { get; private set; }

        public Dictionary<int, int> PvESquad { get; set; }

        public List<MissionProgress> MissionsProgress { get; private set; }

        public Dictionary<string, DateTime> SpecialCampaignsStart { get; private set; }

        public MissionState CurrentMission { get; set; }

        public Dictionary<string, ArenaState> Arenas { get; private set; }

        public ArenaRanksHistoryDTO RanksHistory { get; set; }

        public DateTime FreeChestSuppliedAt { get; set; }

        public DateTime FreeDraftCardSuppliedAt { get; set; }

        public List<EquipmentSaleSlotDTO> EquipmentSale { get; private set; }

        public DateTime EquipmentSaleStart { get; private set; }

        public List<OfferDTO> Offers { get; private set; }

        public AdRewardDTO ChestAdReward { get; private set; }

        /// <summary>How many of the configured offers have been handed out, one after another.</summary>
        public int OffersHandedOut { get; private set; }

        public int Level
        {
            get { return data.GetLevel(Experience); }
        }

        public int MaxEnergy
        {
            get { return data.Player.GetMaxEnergy(Level); }
        }

        private int EnergyAmount { get; set; }

        private DateTime? EnergyRegenerationStart { get; set; }

        /// <summary>
        /// A new player's state: three soldiers in the squad, starting resources and items.
        /// </summary>
        public void Reset(DateTime now)
        {
            Cash = 5000;
            Gold = 100;
            GloryPoints = 0;
            Experience = 0;
            Soldiers = new List<SoldierState>();
            Inventory = new List<InventoryItemIdentityStack>();
            TutorialProgress = new List<string>();
            PvESquad = new Dictionary<int, int>();
            MissionsProgress = new List<MissionProgress>();
            SpecialCampaignsStart = new Dictionary<string, DateTime>();
            CurrentMission = null;
            Arenas = new Dictionary<string, ArenaState>();
            RanksHistory = new ArenaRanksHistoryDTO();
            FreeChestSuppliedAt = now - data.Shop.FreeChestAvailabilityInterval;
            FreeDraftCardSuppliedAt = now - data.Shop.FreeDraftCardAvailabilityInterval;
            Offers = new List<OfferDTO>();
            ChestAdReward = new AdRewardDTO
            {
                Name = AdRewardName.Chest,
                Advance = data.GameConfig.AdRewardsConfig.First(item => item.Name == AdRewardName.Chest).InitAdvance,
                DayStartedAt = now.Date,
            };

            foreach (var soldierClass in new[] { SoldierClass.Commando, SoldierClass.Sniper, SoldierClass.Rambo })
            {
                var soldier = AddSoldier(new SoldierSignature(Rarity.Common, soldierClass, SoldierSpecialization.Spec1));
                PvESquad[PvESquad.Count] = soldier.Id;
            }

            AddItem(new DraftCardIdentity(DraftCardName.Common), 1);
            AddItem(new BasicTrainingBadgeIdentity(Rarity.Common), 2);
            AddItem(new ConsumableItemIdentity(ConsumableItemName.Heal), 3);
            AddItem(new ConsumableItemIdentity(ConsumableItemName.Revive), 1);
            AddItem(new ConsumableItemIdentity(ConsumableItemName.AirStrike), 1);
            AddItem(new ConsumableItemIdentity(ConsumableItemName.EnergyRefill), 1);
            AddItem(new EquipmentItemIdentity(EquipmentItemName.BKBBoots, Rarity.Common, 0), 1);
            AddItem(new EquipmentItemIdentity(EquipmentItemName.BKBHelmet, Rarity.Common, 0), 2);
            AddItem(new BasicMedalIdentity(MedalTier.Tier1), 1);

            EnergyAmount = MaxEnergy;
            EnergyRegenerationStart = null;
            RefreshEquipmentSale(now, true);
            OffersHandedOut = 0;
            HandOutNextOffer(now);
        }

        public SoldierState AddSoldier(SoldierSignature signature)
        {
            var soldier = new SoldierState
            {
                Id = Soldiers.Count == 0 ? 1 : Soldiers.Max(item => item.Id) + 1,
                Signature = signature,
                Rank = SoldierRank.Private,
            };
            Soldiers.Add(soldier);
            return soldier;
        }

        public SoldierState GetSoldier(int soldierId, ApiErrorCode errorCode)
        {
            var soldier = Soldiers.FirstOrDefault(item => item.Id == soldierId);
            if (soldier == null)
            {
                throw new ApiException(errorCode, "No soldier with id " + soldierId);
            }

            return soldier;
        }

        public int CountItems(IInventoryItemIdentity identity)
        {
            var stack = Inventory.FirstOrDefault(item => item.ItemIdentity.IsIdentical(identity));
            return stack == null ? 0 : stack.ItemsCount;
        }

        public void AddItem(IInventoryItemIdentity identity, int count)
        {
            if (count <= 0)
            {
                return;
            }

            var stack = Inventory.FirstOrDefault(item => item.ItemIdentity.IsIdentical(identity));
            if (stack == null)
            {
                Inventory.Add(new InventoryItemIdentityStack(identity, count));
            }
            else
            {
                stack.Add(new InventoryItemIdentityStack(identity, count));
            }
        }

        public bool TakeItems(IInventoryItemIdentity identity, int count)
        {
            var stack = Inventory.FirstOrDefault(item => item.ItemIdentity.IsIdentical(identity));
            if (stack == null || stack.ItemsCount < count)
            {
                return false;
            }

            Inventory.Remove(stack);
            AddItem(stack.ItemIdentity, stack.ItemsCount - count);
            return true;
        }

        public bool CanPay(Price price)
        {
            return CanPay(price.Type, price.Amount, price as PriceInDraftCardParts);
        }

        /// <summary>
        /// Takes the price from the player's resources; false (and nothing taken) when short.
        /// </summary>
        public bool Pay(Price price)
        {
            return Pay(price.Type, price.Amount, price as PriceInDraftCardParts);
        }

        public bool Pay(PriceType type, double amount)
        {
            return Pay(type, amount, null);
        }

        public void ApplyReward(PlayerReward reward, DateTime now)
        {
            Cash += reward.Cash;
            Gold += reward.Gold;
            GloryPoints += reward.GloryPoints;
            AddExperience(reward.Experience, now);
            foreach (var item in reward.InventoryItems)
            {
                AddItem(item.ItemIdentity, item.ItemsCount);
            }
        }

        public void AddExperience(int experience, DateTime now)
        {
            int level = Level;
            Experience += experience;
            if (Level > level)
            {
                EnergyAmount = Math.Max(EnergyAmount, MaxEnergy);
                EnergyRegenerationStart = null;
            }
        }

        public int GetEnergy(DateTime now)
        {
            SynchronizeEnergy(now);
            return EnergyAmount;
        }

        public void ChangeEnergy(int delta, DateTime now)
        {
            SynchronizeEnergy(now);
            EnergyAmount = Math.Max(0, EnergyAmount + delta);
            if (EnergyAmount >= MaxEnergy)
            {
                EnergyRegenerationStart = null;
            }
            else if (EnergyRegenerationStart == null)
            {
                EnergyRegenerationStart = now;
            }
        }

        public EnergyDTO GetEnergyDto(DateTime now)
        {
            SynchronizeEnergy(now);
            return new EnergyDTO
            {
                Amount = EnergyAmount,
                Timer = EnergyRegenerationStart.HasValue ? Timer(EnergyRegenerationStart.Value, data.Player.EnergyUnitRestoreInterval) : NoTimer(),
            };
        }

        /// <summary>
        /// The equipment stock: each sale config slot of a rarity offers one of the items, each item once
        /// a rarity (a buy names only the item and its rarity); the whole stock renews when the sale duration is over.
        /// </summary>
        public void RefreshEquipmentSale(DateTime now, bool force)
        {
            var duration = data.GameConfig.ShopConfig.EquipmentSaleDuration;
            if (!force && now < EquipmentSaleStart + duration)
            {
                return;
            }

            EquipmentSaleStart = force ? now : EquipmentSaleStart + TimeSpan.FromTicks((now - EquipmentSaleStart).Ticks / duration.Ticks * duration.Ticks);
            EquipmentSale = new List<EquipmentSaleSlotDTO>();
            var items = data.GameConfig.EquipmentItemsConfig.Select(item => item.ItemName).ToList();
            foreach (var sale in data.GameConfig.ShopConfig.EquipmentSalesConfig)
            {
                foreach (var slot in sale.EquipmentSaleSlotsConfig)
                {
                    var notOnSale = items.Where(item => !EquipmentSale.Any(other => other.EquipmentItemName == item && other.Rarity == slot.EquipmentItemRarity)).ToList();
                    for (int i = 0; i < slot.SlotsCount && notOnSale.Count > 0; i++)
                    {
                        var item = notOnSale[Random.Next(notOnSale.Count)];
                        notOnSale.Remove(item);
                        EquipmentSale.Add(new EquipmentSaleSlotDTO
                        {
                            EquipmentItemName = item,
                            Rarity = slot.EquipmentItemRarity,
                            Capacity = slot.Capacity,
                            SuppliedCount = 0,
                        });
                    }
                }
            }
        }

        public EquipmentSaleProgressDTO GetEquipmentSaleDto(DateTime now)
        {
            RefreshEquipmentSale(now, false);
            return new EquipmentSaleProgressDTO
            {
                Slots = EquipmentSale.ToList(),
                Timer = Timer(EquipmentSaleStart, data.GameConfig.ShopConfig.EquipmentSaleDuration),
            };
        }

        /// <summary>
        /// Hands out the next configured offer once none is visible (the last one accepted or run
        /// out); true when it did, which the reply tells the client by its HasNewOffers flag.
        /// </summary>
        public bool HandOutNextOffer(DateTime now)
        {
            var configs = data.GameConfig.ShopConfig.OffersConfig;
            if (GetOfferProgressDto(now).VisibleOffers.Any() || OffersHandedOut >= configs.Count)
            {
                return false;
            }

            var config = configs[OffersHandedOut++];
            Offers.Add(new OfferDTO
            {
                Id = Id + "-" + config.Id,
                ConfigurationId = config.Id,
                VisibilityTimer = Timer(now, config.VisibilityTimeout),
            });
            return true;
        }

        public OfferProgressDTO GetOfferProgressDto(DateTime now)
        {
            Offers.RemoveAll(item => item.VisibilityTimer.StartTime + item.VisibilityTimer.Duration <= now);
            return new OfferProgressDTO { IsGoldOfferAccepted = false, VisibleOffers = Offers.ToList() };
        }

        public PvEProgressDTO GetPvEProgressDto(DateTime now)
        {
            return new PvEProgressDTO
            {
                SquadSetup = new FightingSquadSetupDTO { Soldiers = new Dictionary<int, int>(PvESquad) },
                StoryCampaigns = data.PvEConfig.StoryCampaigns.SelectMany(CampaignDtos).OrderBy(item => item.Difficulty).ToList(),
                EventCampaigns = data.PvEConfig.EventCampaigns.SelectMany(campaign => SpecialCampaignDtos(campaign, now)).ToList(),
                RaidCampaigns = data.PvEConfig.RaidCampaigns.SelectMany(campaign => SpecialCampaignDtos(campaign, now)).ToList(),
                FullyDiscoveredMissions = MissionsProgress.Where(item => item.IsFullyDiscovered)
                    .Select(item => new MissionDescriptor(item.CampaignId, item.Difficulty, item.MissionId)).ToList(),
            };
        }

        /// <summary>
        /// The special (event or raid) campaign's time window; a campaign runs seven days from the
        /// player's first look at it and then starts again.
        /// </summary>
        public SimpleTimerDTO GetSpecialCampaignTimer(string campaignId, DateTime now)
        {
            var duration = TimeSpan.FromDays(7);
            DateTime start;
            if (!SpecialCampaignsStart.TryGetValue(campaignId, out start) || start + duration <= now)
            {
                start = now;
                SpecialCampaignsStart[campaignId] = start;
            }

            return Timer(start, duration);
        }

        public MissionProgress GetMissionProgress(string campaignId, Difficulty difficulty, string missionId)
        {
            var progress = MissionsProgress.FirstOrDefault(item => item.CampaignId == campaignId && item.Difficulty == difficulty && item.MissionId == missionId);
            if (progress == null)
            {
                progress = new MissionProgress { CampaignId = campaignId, Difficulty = difficulty, MissionId = missionId };
                MissionsProgress.Add(progress);
            }

            return progress;
        }

        /// <summary>
        /// A campaign's first mission is open; each next one opens when the one before it (in
        /// campaign order, story campaigns running on into the next difficulty) is completed.
        /// </summary>
        public bool IsMissionOpen(string campaignId, Difficulty difficulty, string missionId)
        {
            var order = new List<(string Campaign, Difficulty Difficulty, string Mission)>();
            bool isStory = data.PvEConfig.StoryCampaigns.Any(item => item.Id == campaignId);
            var campaigns = isStory ? data.PvEConfig.StoryCampaigns : new[] { data.FindCampaign(campaignId) }.ToList();
            var difficulties = isStory ? campaigns.SelectMany(item => item.DifficultiesConfig).Select(item => item.Difficulty).Distinct().OrderBy(item => item) : new[] { difficulty }.AsEnumerable();
            foreach (var level in difficulties)
            {
                foreach (var campaign in campaigns.Where(item => item.DifficultiesConfig.Any(config => config.Difficulty == level)))
                {
                    order.AddRange(campaign.MissionsConfig.Select(item => (campaign.Id, level, item.Id)));
                }
            }

            int index = order.IndexOf((campaignId, difficulty, missionId));
            if (index <= 0)
            {
                return index == 0;
            }

            var previous = order[index - 1];
            return GetMissionProgress(previous.Campaign, previous.Difficulty, previous.Mission).IsCompleted;
        }

        public PvPProgressDTO GetPvPProgressDto(DateTime now)
        {
            return new PvPProgressDTO
            {
                RanksHistory = RanksHistory,
                Arenas = data.GameConfig.PvPConfig.PvPArenasConfig.Select(arena => GetArena(arena.Id, now).ToDto(now)).ToList(),
            };
        }

        public ArenaState GetArena(string configurationId, DateTime now)
        {
            ArenaState arena;
            if (!Arenas.TryGetValue(configurationId, out arena))
            {
                arena = new ArenaState(configurationId, now);
                Arenas.Add(configurationId, arena);
            }

            return arena;
        }

        public PlayerDTO ToDto(DateTime now)
        {
            return new PlayerDTO
            {
                Id = Id,
                Name = Name,
                AuthToken = AuthToken,
                Cash = Cash,
                Gold = Gold,
                GloryPoints = GloryPoints,
                Experience = Experience,
                Country = Country,
                Group = "default",
                RegistrationDate = RegistrationDate,
                IAPCount = 0,
                IAPTotalUSD = 0,
                RenamesCount = RenamesCount,
                Army = new ArmyDTO { Soldiers = Soldiers.Select(item => item.ToDto(now)).ToList() },
                Inventory = new InventoryDTO { SlotItems = Inventory.Select(item => new InventoryItemIdentityStack(item.ItemIdentity, item.ItemsCount)).ToList() },
                SocialConnections = new SocialConnectionsDTO { Google = Google },
                PvEProgress = GetPvEProgressDto(now),
                PvPProgress = GetPvPProgressDto(now),
                OfferProgress = GetOfferProgressDto(now),
                Energy = GetEnergyDto(now),
                CurrentMission = CurrentMission == null ? null : CurrentMission.ToDto(),
                EquipmentSaleProgress = GetEquipmentSaleDto(now),
                ChestSaleProgress = new ChestSaleProgressDTO { Slots = GetChestSaleSlots().ToList() },
                DraftCardSaleProgress = new DraftCardSaleProgressDTO { Slots = GetDraftCardSaleSlots().ToList() },
                TutorialProgress = TutorialProgress.ToList(),
                ChatChannels = new List<ChatChannelInfo> { new ChatChannelInfo(ChatChannelType.Global, "global", PhotonChatServerRegion.Eu) },
                AdRewards = new AdRewardsDTO { Rewards = new List<AdRewardDTO> { ChestAdReward } },
                IsTestMode = true,
                IsAnalyticsDisabled = true,
                IsGDPRAccepted = true,
            };
        }

        /// <summary>
        /// A seed from a text that is the same in every run (string.GetHashCode is not).
        /// </summary>
        public static int StableSeed(string text)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in text)
                {
                    hash = (hash ^ c) * 16777619;
                }

                return hash;
            }
        }

        public static SimpleTimerDTO Timer(DateTime start, TimeSpan duration)
        {
            return new SimpleTimerDTO { StartTime = start, Duration = duration };
        }

        /// <summary>
        /// A timer that was never started: no start time and no duration.
        /// </summary>
        public static SimpleTimerDTO NoTimer()
        {
            return new SimpleTimerDTO { StartTime = default(DateTime), Duration = TimeSpan.Zero };
        }

        private IEnumerable<ChestSaleSlotDTO> GetChestSaleSlots()
        {
            foreach (var sale in data.GameConfig.ShopConfig.ChestSalesConfig)
            {
                if (sale.Price.IsZero)
                {
                    yield return new FreeChestSaleSlotDTO { ChestName = sale.ChestName, ChestTier = sale.ChestTier, LastChestSuppliedAt = FreeChestSuppliedAt };
                }
                else
                {
                    yield return new ChestSaleSlotDTO { ChestName = sale.ChestName, ChestTier = sale.ChestTier };
                }
            }
        }

        private IEnumerable<DraftCardSaleSlotDTO> GetDraftCardSaleSlots()
        {
            foreach (var sale in data.GameConfig.ShopConfig.DraftCardSalesConfig)
            {
                if (sale.CardPrice.IsZero)
                {
                    yield return new FreeDraftCardSaleSlotDTO { CardName = sale.CardName, CardPriceType = sale.CardPrice.Type, LastDraftCardSuppliedAt = FreeDraftCardSuppliedAt };
                }
                else
                {
                    yield return new DraftCardSaleSlotDTO { CardName = sale.CardName, CardPriceType = sale.CardPrice.Type };
                }
            }
        }

        /// <summary>
        /// The campaign's open missions, which the client's campaign fillers take as open (the
        /// story's filler adds the locked rest after the last one listed).
        /// </summary>
        private IEnumerable<CampaignDTO> CampaignDtos(ClientCampaignConfig campaign)
        {
            return campaign.DifficultiesConfig.Select(difficulty => new CampaignDTO
            {
                Id = campaign.Id,
                Difficulty = difficulty.Difficulty,
                Missions = campaign.MissionsConfig
                    .Where(mission => mission.DifficultiesConfig.Any(item => item.Difficulty == difficulty.Difficulty) && IsMissionOpen(campaign.Id, difficulty.Difficulty, mission.Id))
                    .Select(mission =>
                    {
                        var progress = MissionsProgress.FirstOrDefault(item => item.CampaignId == campaign.Id && item.Difficulty == difficulty.Difficulty && item.MissionId == mission.Id);
                        return new MissionDTO
                        {
                            Id = mission.Id,
                            IsCompleted = progress != null && progress.IsCompleted,
                            IsFullyDiscovered = progress != null && progress.IsFullyDiscovered,
                        };
                    }).ToList(),
            }).Where(item => item.Missions.Any());
        }

        private IEnumerable<SpecialCampaignDTO> SpecialCampaignDtos(ClientCampaignConfig campaign, DateTime now)
        {
            var timer = GetSpecialCampaignTimer(campaign.Id, now);
            return CampaignDtos(campaign).Select(item => new SpecialCampaignDTO { Campaign = item, Timer = timer }).ToList();
        }

        private void SynchronizeEnergy(DateTime now)
        {
            if (!EnergyRegenerationStart.HasValue)
            {
                if (EnergyAmount < MaxEnergy)
                {
                    EnergyRegenerationStart = now;
                }

                return;
            }

            var interval = data.Player.EnergyUnitRestoreInterval;
            var units = (int)((now - EnergyRegenerationStart.Value).Ticks / interval.Ticks);
            EnergyAmount = Math.Min(MaxEnergy, EnergyAmount + units);
            EnergyRegenerationStart = EnergyAmount >= MaxEnergy ? (DateTime?)null : EnergyRegenerationStart.Value + TimeSpan.FromTicks(units * interval.Ticks);
        }

        private bool CanPay(PriceType type, double amount, PriceInDraftCardParts parts)
        {
            int value = (int)Math.Ceiling(amount);
            switch (type)
            {
                case PriceType.Gold:
                    return Gold >= value;
                case PriceType.Cash:
                    return Cash >= value;
                case PriceType.GloryPoints:
                    return GloryPoints >= value;
                case PriceType.DraftCardPart:
                    return parts != null && CountItems(new DraftCardPartIdentity(parts.PartName)) >= value;
                default:
                    return false;
            }
        }

        private bool Pay(PriceType type, double amount, PriceInDraftCardParts parts)
        {
            if (!CanPay(type, amount, parts))
            {
                return false;
            }

            int value = (int)Math.Ceiling(amount);
            switch (type)
            {
                case PriceType.Gold:
                    Gold -= value;
                    break;
                case PriceType.Cash:
                    Cash -= value;
                    break;
                case PriceType.GloryPoints:
                    GloryPoints -= value;
                    break;
                case PriceType.DraftCardPart:
                    TakeItems(new DraftCardPartIdentity(parts.PartName), value);
                    break;
            }

            return true;
        }

        /// <summary>
        /// A soldier of the army.
        /// </summary>
        public sealed class SoldierState
        {
            public SoldierState()
            {
                Equipped = new Dictionary<EquipmentItemClass, EquipmentItemIdentity>();
            }

            public int Id { get; set; }

            public SoldierSignature Signature { get; set; }

            public SoldierRank Rank { get; set; }

            public int Experience { get; set; }

            public int? SignatureSkillParametersLevel { get; set; }

            public DateTime? PvPCooldownStart { get; set; }

            public TimeSpan PvPCooldownDuration { get; set; }

            public Dictionary<EquipmentItemClass, EquipmentItemIdentity> Equipped { get; private set; }

            public bool IsOnPvPCooldown(DateTime now)
            {
                return PvPCooldownStart.HasValue && PvPCooldownStart.Value + PvPCooldownDuration > now;
            }

            public SoldierDTO ToDto(DateTime now)
            {
                return new SoldierDTO
                {
                    Id = Id,
                    Rarity = Signature.Rarity,
                    Class = Signature.Class,
                    Specialization = Signature.Specialization,
                    Rank = Rank,
                    Experience = Experience,
                    SignatureSkillParametersLevel = SignatureSkillParametersLevel,
                    PvPCooldownTimer = IsOnPvPCooldown(now) ? Timer(PvPCooldownStart.Value, PvPCooldownDuration) : NoTimer(),
                    EquippedItems = Equipped.Values.Cast<IInventoryItemIdentity>().ToList(),
                };
            }
        }

        /// <summary>
        /// A mission's progress flags for one difficulty.
        /// </summary>
        public sealed class MissionProgress
        {
            public string CampaignId { get; set; }

            public Difficulty Difficulty { get; set; }

            public string MissionId { get; set; }

            public bool IsCompleted { get; set; }

            public bool IsFullyDiscovered { get; set; }
        }

        /// <summary>
        /// The running mission: its map, where the squad stands, what it found and its battle.
        /// </summary>
        public sealed class MissionState
        {
            public MissionState()
            {
                Stash = new Stash();
                DiscoveredPoints = new List<int>();
                ExploredPoints = new List<int>();
                Soldiers = new List<SoldierInMissionDTO>();
            }

            /// <summary>
            /// The mission's configuration id, which the client keys the mission by.
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Which start of a mission this is, on this server.
            /// </summary>
            public int Run { get; set; }

            public string CampaignId { get; set; }

            public Difficulty Difficulty { get; set; }

            public MapData Map { get; set; }

            public int CurrentPointId { get; set; }

            public int? PreviousPointId { get; set; }

            public Stash Stash { get; private set; }

            public List<int> DiscoveredPoints { get; private set; }

            public List<int> ExploredPoints { get; private set; }

            public List<SoldierInMissionDTO> Soldiers { get; private set; }

            public BattleState Battle { get; set; }

            public StartedMissionDTO ToDto()
            {
                return new StartedMissionDTO
                {
                    Id = Id,
                    CampaignId = CampaignId,
                    CampaignDifficulty = Difficulty,
                    CurrentPointId = CurrentPointId,
                    PreviousPointId = PreviousPointId,
                    Stash = Stash,
                    DiscoveredPoints = DiscoveredPoints.ToList(),
                    ExploredPoints = ExploredPoints.ToList(),
                    AllSoldiers = Soldiers.Select(item => new SoldierInMissionDTO { Id = item.Id, Health = item.Health, FighterIndex = item.FighterIndex }).ToList(),
                    CurrentBattle = Battle == null ? null : Battle.ToDto(),
                    Map = Map,
                };
            }
        }

        /// <summary>
        /// The battle at the current point: its waves of enemies and the set-up of the next one.
        /// </summary>
        public sealed class BattleState
        {
            public BattleState()
            {
                DefaultTargets = new Dictionary<int, int>();
                Reward = new PlayerReward();
            }

            public List<List<EnemyInBattleWaveDTO>> Waves { get; set; }

            public int WaveIndex { get; set; }

            public Dictionary<int, int> DefaultTargets { get; set; }

            public int? AirStrikeTargetId { get; set; }

            /// <summary>
            /// The number of fights so far, which keeps each fight's seed its own.
            /// </summary>
            public int Attempts { get; set; }

            public PlayerReward Reward { get; private set; }

            public BattleWavePreparingStateDTO ToDto()
            {
                return new BattleWavePreparingStateDTO
                {
                    WavesCount = Waves.Count,
                    WaveIndex = WaveIndex,
                    Enemies = Waves[WaveIndex].ToList(),
                    AirStrikeTargetId = AirStrikeTargetId,
                    DefaultTargets = new Dictionary<int, int>(DefaultTargets),
                };
            }
        }

        /// <summary>
        /// The player's place in one arena: the season's timer, squad, score and ranking.
        /// </summary>
        public sealed class ArenaState
        {
            public ArenaState(string configurationId, DateTime now)
            {
                ConfigurationId = configurationId;
                Squad = new Dictionary<int, int>();
                StartSeason(now);
            }

            public string ConfigurationId { get; private set; }

            public string ArenaId { get; private set; }

            public DateTime SeasonStart { get; private set; }

            public Dictionary<int, int> Squad { get; set; }

            public bool IsEntered { get; set; }

            public int WinStreak { get; set; }

            public int Scores { get; set; }

            public int BattlesWon { get; set; }

            public int BattlesCount { get; set; }

            public bool IsRankingRewardCollected { get; set; }

            public int? CurrentRank { get; set; }

            public int? TotalRanksCount { get; set; }

            public List<ArenaOpponentDTO> Opponents { get; set; }

            public static TimeSpan SeasonDuration
            {
                get { return TimeSpan.FromDays(7); }
            }

            public bool HasCalculatedResults(DateTime now)
            {
                return SeasonStart + SeasonDuration <= now;
            }

            public void StartSeason(DateTime now)
            {
                SeasonStart = now;
                ArenaId = ConfigurationId + "-" + now.Ticks;
                IsEntered = false;
                WinStreak = 0;
                Scores = 0;
                BattlesWon = 0;
                BattlesCount = 0;
                IsRankingRewardCollected = false;
                CurrentRank = null;
                TotalRanksCount = null;
                Opponents = null;
            }

            public ArenaProgressDTO ToDto(DateTime now)
            {
                return new ArenaProgressDTO
                {
                    ArenaId = ArenaId,
                    ConfigurationId = ConfigurationId,
                    Timer = Timer(SeasonStart, SeasonDuration),
                    SquadSetup = new FightingSquadSetupDTO { Soldiers = new Dictionary<int, int>(Squad) },
                    IsEntered = IsEntered,
                    WinStreak = WinStreak,
                    Scores = Scores,
                    CurrentRank = CurrentRank,
                    TotalRanksCount = TotalRanksCount,
                    IsRankingRewardCollected = IsRankingRewardCollected,
                    HasCalculatedResults = HasCalculatedResults(now),
                };
            }
        }
    }
}
