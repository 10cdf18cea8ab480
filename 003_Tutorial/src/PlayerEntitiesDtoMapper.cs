/*
 * Converts the server's player transfer objects into the client's player data entities through a
 * family of ToEntity extension overloads. The PlayerDTO overload is the entry point: it copies
 * scalar fields directly and hands most nested DTOs to the overload for their type. Those
 * overloads recurse down through army, energy, progress, sales, offers and ad rewards to
 * individual timers and slots. Collection overloads keep element order, and the slot, campaign and
 * mission lists keep null elements as null entries. Every SimpleTimer built here gets its own new
 * ServerTimeProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication.DataTransferObjects;

public static class PlayerEntitiesDtoMapper
{
    /// <summary>
    /// Builds the whole player entity in one object initializer. CurrentMission is the only nested
    /// DTO tested for null here, and a missing one gives a null CurrentMissionData. The other
    /// nested DTOs go straight to their overloads with no null test. TutorialProgress goes through
    /// the TutorialProgressData constructor instead of a ToEntity overload. ChatChannels is
    /// assigned as-is inside a new ChatChannelsData instead of being mapped.
    /// </summary>
    public static PlayerData ToEntity(this PlayerDTO playerDto)
    {
        AssertUtils.NotNull(playerDto, "playerDto");
        var result = new PlayerData
        {
            Id = playerDto.Id,
            Name = playerDto.Name,
            Gold = playerDto.Gold,
            Cash = playerDto.Cash,
            GloryPoints = playerDto.GloryPoints,
            Experience = playerDto.Experience,
            EnergyData = playerDto.Energy.ToEntity(),
            Group = playerDto.Group,
            RegistrationDate = playerDto.RegistrationDate,
            IAPCount = playerDto.IAPCount,
            IAPTotalUSD = playerDto.IAPTotalUSD,
            Country = playerDto.Country,
            RenamesCount = playerDto.RenamesCount,
            ArmyData = playerDto.Army.ToEntity(),
            Inventory = playerDto.Inventory.ToEntity(),
            TutorialProgress = new TutorialProgressData(playerDto.TutorialProgress),
            SocialConnectionsData = playerDto.SocialConnections.ToEntity(),
            IsTestMode = playerDto.IsTestMode,
            IsAnalyticsDisabled = playerDto.IsAnalyticsDisabled,
            PvEProgress = playerDto.PvEProgress.ToEntity(),
            PvPProgress = playerDto.PvPProgress.ToEntity(),
            CurrentMissionData = playerDto.CurrentMission != null ? playerDto.CurrentMission.ToEntity() : null,
            ChestSaleProgress = playerDto.ChestSaleProgress.ToEntity(),
            DraftCardProgress = playerDto.DraftCardSaleProgress.ToEntity(),
            EquipmentSaleProgress = playerDto.EquipmentSaleProgress.ToEntity(),
            OfferProgressData = playerDto.OfferProgress.ToEntity(),
            AdRewardsData = playerDto.AdRewards.ToEntity(),
            ChatChannelsData = new ChatChannelsData() { ChatChannels = playerDto.ChatChannels }
        };

        return result;
    }

    public static ArmyData ToEntity(this ArmyDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // Soldiers is materialized once with ToArray so the result array can be sized exactly and
        // filled by index. Order is preserved: three soldier DTOs give a three-element array in
        // the same order.
        var soldierDtos = dto.Soldiers.ToArray();
        var soldiers = new PersonSoldierData[soldierDtos.Length];
        for (var i = 0; i < soldierDtos.Length; i++)
        {
            var soldierDto = soldierDtos[i];
            soldiers[i] = soldierDto.ToEntity();
        }

        var result = new ArmyData { Soldiers = soldiers };
        return result;
    }

    /// <summary>
    /// Splits a flat soldier DTO into the entity's parts. The passport comes from the id plus a
    /// signature of rarity, class and specialization, and progress from experience and rank.
    /// Equipment is built from the equipped items, and skills hold only the signature skill
    /// parameter level. The PvP cooldown is mapped to a SimpleTimer and wrapped in a
    /// CountdownTimer.
    /// </summary>
    public static PersonSoldierData ToEntity(this SoldierDTO dto)
    {
        AssertUtils.NotNull(dto, "soldierDto");

        return new PersonSoldierData
        {
            Passport = new SoldierPassport(dto.Id, new SoldierSignature(dto.Rarity, dto.Class, dto.Specialization)),
            Progress = CreateSoldierBasicStats(dto),
            Equipment = CreateSoldierEquipmentData(dto.EquippedItems),
            Skills = new SoldierSkillsData
            {
                SignatureSkillParametersLevel = dto.SignatureSkillParametersLevel
            },
            PvPCooldownTimer = new CountdownTimer(dto.PvPCooldownTimer.ToEntity())
        };
    }

    /// <summary>
    /// Energy amount is copied as-is, and EnergyIncreaseTimer is built by the SimpleTimer overload
    /// below.
    /// </summary>
    public static PlayerEnergyData ToEntity(this EnergyDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        return new PlayerEnergyData
        {
            EnergyAmount = dto.Amount, 
            EnergyIncreaseTimer = dto.Timer.ToEntity()
        };
    }

    /// <summary>
    /// dto must not be null: there is no AssertUtils check and StartTime is read directly. Each
    /// call creates a new ServerTimeProvider, so no two timers share a provider instance.
    /// </summary>
    public static SimpleTimer ToEntity(this SimpleTimerDTO dto)
    {
        var result = new SimpleTimer(new ServerTimeProvider(),dto.StartTime, dto.Duration);
        return result;
    }

    public static ChestSaleProgressData ToEntity(this ChestSaleProgressDTO dto)
    {
        // Slots go through the chest slot-list overload, which keeps null slots as null entries.
        AssertUtils.NotNull(dto, "dto");
        return new ChestSaleProgressData
        {
            Slots = dto.Slots.ToEntity()
        };
    }

    public static AdRewardsData ToEntity(this AdRewardsDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new AdRewardsData
        {
            AdRewards = dto.Rewards.ToEntity()        
        };
    }

    public static DraftCardSaleProgressData ToEntity(this DraftCardSaleProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new DraftCardSaleProgressData
        {
            Slots = dto.Slots.ToEntity()
        };
    }

    /// <summary>
    /// Equipment sales are the only sale progress here that maps a timer of their own alongside the
    /// slots.
    /// </summary>
    public static EquipmentSaleProgressData ToEntity(this EquipmentSaleProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new EquipmentSaleProgressData
        {
            Slots = dto.Slots.ToEntity(),
            Timer = dto.Timer.ToEntity()
        };
    }

    /// <summary>
    /// Story, event and raid campaigns are mapped through their list overloads. The squad setup is
    /// taken as the DTO's Soldiers value without mapping. Fully discovered missions become
    /// CampaignMissionKey values.
    /// </summary>
    public static PvEProgressData ToEntity(this PvEProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "pveProgressDto");
        return new PvEProgressData
        {
            StoryCampaigns = dto.StoryCampaigns.ToEntity(),
            EventCampaigns = dto.EventCampaigns.ToEntity(),
            RaidCampaigns = dto.RaidCampaigns.ToEntity(),
            FightingSquadSetup = dto.SquadSetup.Soldiers,
            FullyDiscoveredMissions = dto.FullyDiscoveredMissions.ToEntity(),
        };
    }

    /// <summary>
    /// No AssertUtils check here. Count() pre-sizes the list's capacity, then the loop maps each
    /// arena in input order. The ranks history is mapped by its own overload, and both results go
    /// to the PvPProgressData constructor.
    /// </summary>
    public static PvPProgressData ToEntity(this PvPProgressDTO dto)
    {
        var arenas = new List<ArenaProgressData>(dto.Arenas.Count());
        foreach (var arenaProgressDTO in dto.Arenas)
        {
            var arenaProgressData = arenaProgressDTO.ToEntity();
            arenas.Add(arenaProgressData);
        }

        var ranksHistory = dto.RanksHistory.ToEntity();
        return new PvPProgressData(arenas, ranksHistory);
    }

    /// <summary>
    /// Arena state is copied flat, with two exceptions: the timer becomes a SimpleTimer and the
    /// squad setup is taken as the DTO's Soldiers value. The DTO's TotalRanksCount lands in
    /// TotalRankCount.
    /// </summary>
    public static ArenaProgressData ToEntity(this ArenaProgressDTO dto)
    {
        var result = new ArenaProgressData
        {
            ArenaId = dto.ArenaId,
            ConfigurationId = dto.ConfigurationId,
            Timer = dto.Timer.ToEntity(),
            IsEntered = dto.IsEntered,
            IsRankingRewardCollected = dto.IsRankingRewardCollected,
            Scores = dto.Scores,
            WinStreak = dto.WinStreak,
            PvPFightingSquadSetup = dto.SquadSetup.Soldiers,
            CurrentRank = dto.CurrentRank,
            TotalRankCount = dto.TotalRanksCount,
            HasCalculatedResults = dto.HasCalculatedResults
        };

        return result;
    }

    /// <summary>
    /// Builds the same kind of passport as the soldier overload, from the id plus a signature of
    /// rarity, class and specialization, and copies Count alongside it.
    /// </summary>
    public static RecruitmentResultData ToEntity(this SoldierRecruitmentResultDTO dto)
    {
        var signature = new SoldierSignature(dto.Rarity, dto.Class, dto.Specialization);
        return new RecruitmentResultData
        {
            RookiePassport = new SoldierPassport(dto.Id, signature), 
            Count = dto.Count
        };
    }

    /// <summary>
    /// Unlike the other collection overloads this one is named ToEntities. It maps each recruitment
    /// result in order, with no null test on the sequence or its elements.
    /// </summary>
    public static IList<RecruitmentResultData> ToEntities(this IEnumerable<SoldierRecruitmentResultDTO> dtos)
    {
        var result = new List<RecruitmentResultData>();
        foreach (var soldierRecruitmentResultDTO in dtos)
        {
            result.Add(soldierRecruitmentResultDTO.ToEntity());
        }
        return result;
    }

    public static OfferProgressData ToEntity(this OfferProgressDTO dto)
    {
        // Only VisibleOffers are mapped into Offers, through the offer-list overload, together
        // with the gold-offer flag.
        AssertUtils.NotNull(dto, "dto");

        var data = new OfferProgressData
        {
            Offers = dto.VisibleOffers.ToEntity(),
            IsGoldOfferAccepted = dto.IsGoldOfferAccepted
        };

        return data;
    }

    /// <summary>
    /// Each social login is optional: a null Google or GameCenter DTO maps to null. A present one
    /// maps to a SocialConnectionData carrying the internal id, login token and token expiration
    /// date.
    /// </summary>
    public static SocialConnectionsData ToEntity(this SocialConnectionsDTO dto)
    {
        var data = new SocialConnectionsData()
        {
            Google = dto.Google != null ? dto.Google.ToEntity() : null,
            GameCenter = dto.GameCenter != null ? dto.GameCenter.ToEntity() : null,
        };

        return data;
    }

    private static SocialConnectionData ToEntity(this SocialConnectionDTO dto)
    {
        var data = new SocialConnectionData()
        {
            InternalId = dto.InternalId,
            LoginToken = dto.LoginToken,
            LoginTokenExpirationDate = dto.LoginTokenExpirationDate
        };

        return data;
    }

    private static PvEProgressData.Campaign ToEntity(this CampaignDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new PvEProgressData.Campaign()
        {
            Id = dto.Id,
            Difficulty = dto.Difficulty, 
            Missions = dto.Missions.ToEntity()
        };
    }

    /// <summary>
    /// The nested Campaign's id, difficulty and missions are flattened into the event campaign,
    /// which also gets the special campaign's own timer. dto.Campaign is read without a null test.
    /// </summary>
    private static PvEProgressData.EventCampaign ToEntity(this SpecialCampaignDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new PvEProgressData.EventCampaign()
               {
                   Id = dto.Campaign.Id,
                   Difficulty = dto.Campaign.Difficulty, 
                   Missions = dto.Campaign.Missions.ToEntity()
                   ,
                   Timer = dto.Timer.ToEntity()
               };
    }

    /// <summary>
    /// Null elements are kept as null entries rather than dropped, so positions match the input:
    /// [A, null, B] maps to [a, null, b].
    /// </summary>
    private static IList<PvEProgressData.Campaign> ToEntity(this IEnumerable<CampaignDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");
        var result = new List<PvEProgressData.Campaign>();
        foreach (var dto in dtos)
        {
            PvEProgressData.Campaign entity = null;
            if (dto != null)
            {
                entity = dto.ToEntity();
            }
            result.Add(entity);
        }

        return result;
    }

    private static IList<PvEProgressData.EventCampaign> ToEntity(this IEnumerable<SpecialCampaignDTO> dtos)
    {
        // Uses the same null-preserving loop as the plain campaign list overload.
        AssertUtils.NotNull(dtos, "dtos");
        var result = new List<PvEProgressData.EventCampaign>();
        foreach (var dto in dtos)
        {
            PvEProgressData.EventCampaign entity = null;
            if (dto != null)
            {
                entity = dto.ToEntity();
            }

            result.Add(entity);
        }

        return result;
    }

    private static IList<CampaignMissionKey> ToEntity(this IEnumerable<MissionDescriptor> missions)
    {
        // Projects each mission descriptor into a CampaignMissionKey of campaign id, mission id
        // and difficulty. ToList runs the projection immediately, so later reads do not
        // re-enumerate the source.
        var result = missions.Select(missionDesctiptor => new CampaignMissionKey(missionDesctiptor.CampaignId, missionDesctiptor.MissionId, missionDesctiptor.Difficulty)).ToList();
        return result;
    }

    private static PvEProgressData.Mission ToEntity(this MissionDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new PvEProgressData.Mission()
        {
            Id = dto.Id,
            IsCompleted = dto.IsCompleted,
            IsFullyDiscovered = dto.IsFullyDiscovered
        };
    }

    private static IEnumerable<PvEProgressData.Mission> ToEntity(this IEnumerable<MissionDTO> dtos)
    {
        // Null missions are kept as null entries, matching the campaign list overloads.
        AssertUtils.NotNull(dtos, "dtos");
        List<PvEProgressData.Mission> result = new List<PvEProgressData.Mission>();
        foreach (var dto in dtos)
        {
            PvEProgressData.Mission entity = null;
            if (dto != null)
            {
                entity = dto.ToEntity();
            }

            result.Add(entity);
        }

        return result;
    }

    /// <summary>
    /// Each equipped item identity is cast to EquipmentItemIdentity, so every element must really
    /// be of that type, or the cast throws InvalidCastException. Item order is kept.
    /// </summary>
    private static SoldierEquipmentData CreateSoldierEquipmentData(IEnumerable<IInventoryItemIdentity> inventoryItemIdentities)
    {
        var itemsData = new List<EquipmentItemIdentity>();

        foreach (var inventoryItemIdentity in inventoryItemIdentities)
        {
            itemsData.Add((EquipmentItemIdentity)inventoryItemIdentity);
        }

        var equipmentData = new SoldierEquipmentData
            {
                ItemsData = itemsData,
            };

        return equipmentData;
    }

    /// <summary>
    /// Only experience and rank from the soldier DTO go into its progress data.
    /// </summary>
    private static PersonSoldierProgressData CreateSoldierBasicStats(SoldierDTO soldierDto)
    {
        var result = new PersonSoldierProgressData
        {
            Experience = soldierDto.Experience,
            Rank = soldierDto.Rank
        };

        return result;
    }

    #region Offers
    private static IEnumerable<OfferData> ToEntity(this IEnumerable<OfferDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");
        // The method group resolves to the single OfferDTO overload below. Unlike the slot lists,
        // null elements are not kept as null entries; each one reaches that overload's AssertUtils
        // check. ToList makes the mapping eager.
        return dtos.Select(ToEntity).ToList();
    }
    #endregion

    #region AdRewards
    private static IEnumerable<AdRewardData> ToEntity(this IEnumerable<AdRewardDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");
        // Works like the offer list: each element, null or not, goes through the single
        // AdRewardDTO overload. ToList materializes the result.
        return dtos.Select(ToEntity).ToList();
    }

    private static AdRewardData ToEntity(this AdRewardDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var data = new AdRewardData()
        {
            Advance = dto.Advance,
            DailyRewardsCount = dto.DailyRewardsCount,
            DayStartedAt = dto.DayStartedAt,
            LastRewardedAt = dto.LastRewardedAt,
            Name = dto.Name
        };

        return data;
    }

    /// <summary>
    /// The offer's VisibilityTimer becomes a SimpleTimer, while its id and configuration id are
    /// copied unchanged.
    /// </summary>
    private static OfferData ToEntity(this OfferDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var data = new OfferData()
        {
            Id = dto.Id,
            ConfigurationId = dto.ConfigurationId,
            VisibilityTimer = dto.VisibilityTimer.ToEntity()
        };

        return data;
    }
    #endregion

    #region ChestSale
    /// <summary>
    /// Slots are polymorphic. A FreeChestSaleSlotDTO becomes a FreeChestSaleSlotData whose
    /// LastFreeCollectedAt takes the DTO's LastChestSuppliedAt. Any other slot becomes a plain
    /// ChestSaleSlotData with only tier and name.
    /// </summary>
    private static ChestSaleSlotData ToEntity(this ChestSaleSlotDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var chestSaleFreeSlotDTO = dto as FreeChestSaleSlotDTO;
        if (chestSaleFreeSlotDTO != null)
        {
            return new FreeChestSaleSlotData()
            {
                ChestTier = dto.ChestTier,
                ChestName = dto.ChestName,
                LastFreeCollectedAt = chestSaleFreeSlotDTO.LastChestSuppliedAt
            };
        }
        else
        {
            return new ChestSaleSlotData()
                      {
                          ChestTier = dto.ChestTier,
                          ChestName = dto.ChestName
                      };
        }
    }

    /// <summary>
    /// Uses the same split as chest slots. The free draft-card subtype also carries
    /// LastDraftCardSuppliedAt; other slots keep only card name and price type.
    /// </summary>
    private static DraftCardSaleSlotData ToEntity(this DraftCardSaleSlotDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var draftCardSaleFreeSlotDTO = dto as FreeDraftCardSaleSlotDTO;
        if (draftCardSaleFreeSlotDTO != null)
        {
            return new FreeDraftCardSaleSlotData()
            {
                CardName = dto.CardName,
                CardPriceType = dto.CardPriceType,
                LastDraftCardSuppliedAt = draftCardSaleFreeSlotDTO.LastDraftCardSuppliedAt,
            };
        }
        else
        {
            return new DraftCardSaleSlotData()
            {
                CardName = dto.CardName,
                CardPriceType = dto.CardPriceType,
            };
        }
    }

    /// <summary>
    /// Equipment sale slots have no free variant, so capacity and supplied count are copied for
    /// every slot alike.
    /// </summary>
    private static EquipmentSaleSlotData ToEntity(this EquipmentSaleSlotDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new EquipmentSaleSlotData
        {
            Rarity = dto.Rarity,
            EquipmentItemName = dto.EquipmentItemName,
            Capacity = dto.Capacity, 
            SuppliedCount = dto.SuppliedCount
        };
    }

    private static IEnumerable<ChestSaleSlotData> ToEntity(this IEnumerable<ChestSaleSlotDTO> dtos)
    {
        // Null slots become null entries in the same position.
        AssertUtils.NotNull(dtos, "dtos");
        List<ChestSaleSlotData> result = new List<ChestSaleSlotData>();
        foreach(var dto in dtos)
        {
            ChestSaleSlotData entity = null;
            if(dto != null)
            {
                entity = dto.ToEntity();
            }
            result.Add(entity);
        }
        return result;
    }

    private static IEnumerable<DraftCardSaleSlotData> ToEntity(this IEnumerable<DraftCardSaleSlotDTO> dtos)
    {
        // Keeps null draft-card slots as null entries, preserving input positions.
        AssertUtils.NotNull(dtos, "dtos");
        List<DraftCardSaleSlotData> result = new List<DraftCardSaleSlotData>();
        foreach (var dto in dtos)
        {
            DraftCardSaleSlotData entity = null;
            if (dto != null)
            {
                entity = dto.ToEntity();
            }
            result.Add(entity);
        }
        return result;
    }

    private static IEnumerable<EquipmentSaleSlotData> ToEntity(this IEnumerable<EquipmentSaleSlotDTO> dtos)
    {
        // Keeps null equipment slots as null entries, preserving input positions.
        AssertUtils.NotNull(dtos, "dtos");
        List<EquipmentSaleSlotData> result = new List<EquipmentSaleSlotData>();
        foreach (var dto in dtos)
        {
            EquipmentSaleSlotData entity = null;
            if (dto != null)
            {
                entity = dto.ToEntity();
            }
            result.Add(entity);
        }
        return result;
    }
    #endregion
}
