/*
 * Holds a player's profile as a plain set of settable properties. These cover identity and account
 * fields, currency and score counters, purchase totals and flags, and a gold multiplier. Nested
 * data objects cover energy, tutorial, army, PvE and PvP progress, the current mission, inventory,
 * sales, offers, chat and social connections. There is no logic or validation, so every value
 * stays at its default until assigned.
 */
using System;

using Dranera.Troopers.Common;

public sealed class PlayerProfileData
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Country { get; set; }
    public int Gold { get; set; }
    public int Cash { get; set; }
    public int GloryPoints { get; set; }
    public int Experience { get; set; }
    public int AttacksCount { get; set; }
    public int BattlesWon { get; set; }
    public string Group { get; set; }
    /// <summary>
    /// Until assigned this is DateTime.MinValue, not a real registration time.
    /// </summary>
    public DateTime RegistrationDate { get; set; }
    public int IAPCount { get; set; }
    /// <summary>
    /// Decimal keeps the USD total exact instead of binary-rounded.
    /// </summary>
    public decimal IAPTotalUSD { get; set; }
    public bool IsTestMode { get; set; }
    public bool IsAnalyticsDisabled { get; set; }
    public int RenamesCount { get; set; }
    public double GoldMultiplier { get; set; }

    /// <summary>
    /// None of these nested objects is created here, so each is null until assigned.
    /// </summary>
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
    public ChatChannelsData ChatChannelsData { get; set; }
    public SocialConnectionsData SocialConnectionsData { get; set; }
}
