/*
 * Defines the player-state model. PlayerData is the root aggregate, with currencies, purchase
 * totals, flags and one child object per subsystem: energy, tutorial, army, PvE and PvP progress,
 * current mission, inventory, shops, offers, ad rewards, chat channels and social connections.
 * Chest and draft-card sale progress use slot base classes with Free subclasses that add a
 * timestamp, so one Slots sequence can hold both kinds. Most types are open property bags;
 * PvPProgressData and TutorialProgressData are filled through constructors instead.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class AdRewardData
{
    public int Advance { get; set; }
    public int DailyRewardsCount { get; set; }
    public DateTime DayStartedAt { get; set; }
    public DateTime LastRewardedAt { get; set; }
    public AdRewardName Name { get; set; }
}

public class AdRewardsData
{
    public IEnumerable<AdRewardData> AdRewards { get; set; }
}

/// <summary>
/// Soldiers is an array and the PvE squad setup is an int-to-int map; nothing here checks the map
/// against the array.
/// </summary>
public sealed class ArmyData
{
    public PersonSoldierData[] Soldiers { get; set; }
    public IDictionary<int, int> PvEFightingSquadSetup { get; set; }
}

public class ChatChannelsData
{
    public IEnumerable<ChatChannelInfo> ChatChannels { get; set; }
}

public sealed class ChestSaleProgressData
{
    public IEnumerable<ChestSaleSlotData> Slots { get; set; }
}

public class ChestSaleSlotData
{
    public ChestTier ChestTier { get; set; }
    public ChestName ChestName { get; set; }
}

/// <summary>
/// Because this derives from ChestSaleSlotData, a Slots sequence typed by the base can hold it, and
/// readers need a type test to reach LastFreeCollectedAt.
/// </summary>
public class FreeChestSaleSlotData : ChestSaleSlotData
{
    public DateTime LastFreeCollectedAt { get; set; }
}

public class DraftCardSaleProgressData
{
    public IEnumerable<DraftCardSaleSlotData> Slots { get; set; }
}

public class DraftCardSaleSlotData
{
    public DraftCardName CardName { get; set; }
    public PriceType CardPriceType { get; set; }
}

/// <summary>
/// Same pattern as the free chest slot: a type test on DraftCardSaleSlotData is needed to read
/// LastDraftCardSuppliedAt.
/// </summary>
public class FreeDraftCardSaleSlotData : DraftCardSaleSlotData
{
    public DateTime LastDraftCardSuppliedAt { get; set; }
}

public class EquipmentSaleProgressData
{
    public IEnumerable<EquipmentSaleSlotData> Slots { get; set; }
    public SimpleTimer Timer { get; set; }
}

public class EquipmentSaleSlotData
{
    public EquipmentItemName EquipmentItemName { get; set; }
    public Rarity Rarity { get; set; }
    /// <summary>
    /// Capacity and SuppliedCount are independent ints; nothing here keeps SuppliedCount within
    /// Capacity.
    /// </summary>
    public int Capacity { get; set; }
    public int SuppliedCount { get; set; }
}

public class OfferData
{
    public string ConfigurationId { get; set; }
    public string Id { get; set; }
    public SimpleTimer VisibilityTimer { get; set; }
}

public class OfferProgressData
{
    public IEnumerable<OfferData> Offers { get; set; }
    public bool IsGoldOfferAccepted { get; set; }
}

public sealed class PlayerData
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Country { get; set; }
    public int Gold { get; set; }
    public int Cash { get; set; }
    public int GloryPoints { get; set; }
    public int Experience { get; set; }
    public string Group { get; set; }
    public DateTime RegistrationDate { get; set; }
    public int IAPCount { get; set; }

    /// <summary>
    /// Decimal keeps money totals exact in base ten, so adding 0.99 three times gives exactly 2.97,
    /// which a double may not.
    /// </summary>
    public decimal IAPTotalUSD { get; set; }
    public bool IsTestMode { get; set; }
    public bool IsAnalyticsDisabled { get; set; }
    public int RenamesCount { get; set; }
    public PlayerEnergyData EnergyData { get; set; }
    public TutorialProgressData TutorialProgress { get; set; }
    public ArmyData ArmyData { get; set; }
    public PvEProgressData PvEProgress { get; set; }
    public PvPProgressData PvPProgress { get; set; }
    public MissionData CurrentMissionData { get; set; }
    public InventoryData Inventory { get; set; }
    public ChestSaleProgressData ChestSaleProgress { get; set; }
    public DraftCardSaleProgressData DraftCardProgress { get; set; }
    public EquipmentSaleProgressData EquipmentSaleProgress { get; set; }
    public OfferProgressData OfferProgressData { get; set; }
    public AdRewardsData AdRewardsData { get; set; }
    public ChatChannelsData ChatChannelsData { get; set; }
    public SocialConnectionsData SocialConnectionsData { get; set; }
}

public sealed class PlayerEnergyData
{
    public int EnergyAmount { get; set; }
    public SimpleTimer EnergyIncreaseTimer { get; set; }
}

/// <summary>
/// EventCampaign, which adds a timer to Campaign, is the element type of both EventCampaigns and
/// RaidCampaigns, while StoryCampaigns uses the base Campaign.
/// </summary>
public sealed class PvEProgressData
{
    public IList<Campaign> StoryCampaigns { get; set; }
    public IList<EventCampaign> EventCampaigns { get; set; }
    public IList<EventCampaign> RaidCampaigns { get; set; }
    public IDictionary<int, int> FightingSquadSetup { get; set; }
    public IList<CampaignMissionKey> FullyDiscoveredMissions { get; set; }

    public class Campaign
    {
        public string Id { get; set; }
        public Difficulty Difficulty { get; set; }
        public IEnumerable<Mission> Missions { get; set; }
    }

    public sealed class EventCampaign : Campaign
    {
        public SimpleTimer Timer { get; set; }
    }

    public sealed class Mission
    {
        public string Id { get; set; }
        public bool IsCompleted { get; set; }
        public bool IsFullyDiscovered { get; set; }
    }
}

/// <summary>
/// Stores both arguments by reference behind private setters; the arenas sequence is not copied, so
/// it reflects later changes to its source.
/// </summary>
public class PvPProgressData
{
    public PvPProgressData(IEnumerable<ArenaProgressData> arenas, ArenaBestRankData arenaBestRankData)
    {
        Arenas = arenas;
        ArenaBestRankData = arenaBestRankData;
    }

    public IEnumerable<ArenaProgressData> Arenas { get; private set; }
    public ArenaBestRankData ArenaBestRankData { get; private set; }
}

public sealed class RecruitmentResultData
{
    public ISoldierPassport RookiePassport { get; set; }
    public int Count { get; set; }
}

public sealed class TutorialProgressData
{
    /// <summary>
    /// Normalizes its input so that CompletedParts is never null after construction, and a non-null
    /// input is copied, which detaches it from the caller's sequence.
    /// </summary>
    public TutorialProgressData(IEnumerable<string> completedParts)
    {
        // For null the property becomes a zero-length array, so Count is 0, but Add through IList
        // throws NotSupportedException; a copied List accepts additions.
        if (completedParts == null)
        {
            CompletedParts = new string[0];
        }
        else
        {
            CompletedParts = new List<string>(completedParts);
        }
    }

    public IList<string> CompletedParts { get; private set; }
}
