/*
 * Tracks a soldier's rank and experience, and derives level values from SoldierConfiguration using
 * the passport's rarity. The player variant adds a training object and a rank-progress object,
 * subscribes to their events, and turns them into its own LevelUpgraded, RankUpgraded and
 * StatsBonusChanged events and into stat bonuses from training. The rank-progress object checks
 * max rank, medals, money and whether the soldier is at the rank's top level. It then sends a
 * rank-up request, pays the price, takes the medals and reports the next rank, which the player
 * progress stores. Both helpers receive the progress object itself, so they read its current Rank
 * and Level on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Utils;
using Dranera.Unity.Common.Core;

/// <summary>
/// Only Rank and Experience are stored; every level value is computed on each read, so it follows
/// changes to Experience or Rank.
/// </summary>
public class PersonSoldierProgress : ISoldierProgress
{
    public PersonSoldierProgress(ISoldierPassport soldierPassport, PersonSoldierProgressData progressData)
    {
        this.SoldierPassport = soldierPassport;
        // Cfg is set before anything reads the derived level properties.
        this.Cfg = this.GetSoldierConfiguration();
        this.Rank = progressData.Rank;
        this.Experience = progressData.Experience;
    }

    public SoldierRank Rank { get; protected set; }

    public int Experience { get; protected set; }

    public int Level
    {
        get { return this.Cfg.GetLevel(this.SoldierPassport.Rarity, this.Experience); }
    }

    public int LevelInRank
    {
        get { return this.Cfg.GetLevelInRank(this.SoldierPassport.Rarity, this.Rank, this.Experience); }
    }

    public SoldierRank MaxRank
    {
        get { return this.Cfg.GetMaxRank(this.SoldierPassport.Rarity); }
    }

    public bool IsMaxRank
    {
        get { return this.Rank == this.MaxRank; }
    }

    public int MinLevelForRank
    {
        get { return this.Cfg.GetMinLevelForRank(this.SoldierPassport.Rarity, this.Rank); }
    }

    public int MaxLevelForRank
    {
        get { return this.Cfg.GetMaxLevelForRank(this.SoldierPassport.Rarity, this.Rank); }
    }

    protected ISoldierPassport SoldierPassport { get; private set; }

    protected SoldierConfiguration Cfg { get; private set; }

    private SoldierConfiguration GetSoldierConfiguration()
    {
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        return gameConfigProvider.SoldierConfiguration;
    }
}

public sealed class PlayerSoldierProgress : PersonSoldierProgress, ISoldierStatsBonusProvider
{
    /// <summary>
    /// The base constructor runs first, so Rank, Experience and Cfg are already set when the
    /// helpers are created with this object.
    /// </summary>
    public PlayerSoldierProgress(ISoldierPassport soldierPassport, ISoldierComponent soldierComponent, Player player, PersonSoldierProgressData progressData)
        : base(soldierPassport, progressData)
    {
        this.RankProgress = this.CreateRankProgress(player, soldierComponent);
        this.Training = this.CreateExperienceProgress(player, soldierComponent);
    }

    public event Action LevelUpgraded;

    public event Action RankUpgraded;

    public PlayerSoldierRankProgress RankProgress { get; private set; }

    public PlayerSoldierTraining Training { get; private set; }

    /// <summary>
    /// The explicit interface event forwards to a private event, so subscribers must go through
    /// ISoldierStatsBonusProvider.
    /// </summary>
    event Action ISoldierStatsBonusProvider.StatsBonusChanged
    {
        add { this.StatsBonusChanged += value; }
        remove { this.StatsBonusChanged -= value; }
    }

    private event Action StatsBonusChanged;

    public SoldierStatsImpact GetSoldierStatsBonus()
    {
        // Each of the five training stat increases is wrapped in a StatImpact with the same first
        // argument.
        var stats = this.Training.StatsIncrease;
        var statsBonus = new SoldierStatsImpact(
            new StatImpact(1, stats.MaxHealth),
            new StatImpact(1, stats.Attack),
            new StatImpact(1, stats.Defense),
            new StatImpact(1, stats.Speed),
            new StatImpact(1, stats.Dodge));

        return statsBonus;
    }

    /// <summary>
    /// Clears badge selection and raises StatsBonusChanged. Update below also clears badges but
    /// raises no event.
    /// </summary>
    public void Reset()
    {
        this.Training.ResetBadgesSelection();
        this.OnStatsBonusChanged();
    }

    public void Update(PersonSoldierProgressData progressData)
    {
        this.Rank = progressData.Rank;
        this.Experience = progressData.Experience;
        this.Training.ResetBadgesSelection();
    }

    public void AddExperience(int experience)
    {
        // Adds the value as given, with no range check; level values change with it on their next
        // read.
        this.Experience += experience;
    }

    private void ExperienceProgress_ExperienceIncreaseAmountChanged(SoldierExperienceIncreaseAmountChangedEventArgs e)
    {
        this.OnStatsBonusChanged();
    }

    /// <summary>
    /// The price is logged before SetRank, because RankUpPrice is based on Rank.Next() and would
    /// show the following rank's price after the change.
    /// </summary>
    private void RankProgress_RankUpgraded(SoldierRank rank)
    {
        AnalyticLogger.LogTrooperRankUp(this.SoldierPassport, (int)rank, (int)this.RankProgress.RankUpPrice.Amount);
        this.SetRank(rank);
        this.OnRankUpgraded();
    }

    /// <summary>
    /// Compares the level before and after adding experience and raises LevelUpgraded once, even
    /// when several levels are gained; for example, going from level 4 to level 6 raises one event.
    /// </summary>
    private void Training_SoldierTrained(SoldierTrainedEventArgs e)
    {
        int levelBeforeUpgrade = this.Cfg.GetLevel(this.SoldierPassport.Rarity, this.Experience);
        this.AddExperience(e.ExperienceIncreaseAmount);
        int levelAfterUpgrade = this.Cfg.GetLevel(this.SoldierPassport.Rarity, this.Experience);

        bool playerUpgradedLevel = levelAfterUpgrade > levelBeforeUpgrade;
        if (playerUpgradedLevel)
        {
            this.OnLevelUpgraded();
        }
    }

    private PlayerSoldierTraining CreateExperienceProgress(Player player, ISoldierComponent soldierComponent)
    {
        var playerSoldierTraining = new PlayerSoldierTraining(this.SoldierPassport, soldierComponent, player.Resources, player.GetInventoryAccess<TrainingBadge>(), this);
        playerSoldierTraining.SoldierTrained += this.Training_SoldierTrained;
        playerSoldierTraining.ExperienceIncreaseAmountChanged += this.ExperienceProgress_ExperienceIncreaseAmountChanged;

        return playerSoldierTraining;
    }

    private PlayerSoldierRankProgress CreateRankProgress(Player player, ISoldierComponent soldierComponent)
    {
        var playerSoldierRankProgress = new PlayerSoldierRankProgress(this.SoldierPassport, soldierComponent, player.GetInventoryAccess<Medal>(), this, player);
        playerSoldierRankProgress.RankUpgraded += this.RankProgress_RankUpgraded;

        return playerSoldierRankProgress;
    }

    private void OnLevelUpgraded()
    {
        var handler = this.LevelUpgraded;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnRankUpgraded()
    {
        var handler = this.RankUpgraded;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnStatsBonusChanged()
    {
        var handler = this.StatsBonusChanged;
        if (handler != null)
        {
            handler();
        }
    }

    private void SetRank(SoldierRank rank)
    {
        this.Rank = rank;
    }
}

/// <summary>
/// Checks whether a rank-up is allowed and performs it. A successful UpgradeRank reports the next
/// rank through RankUpgraded and does not change the progress itself.
/// </summary>
public sealed class PlayerSoldierRankProgress
{
    private readonly ISoldierComponent soldierComponent;
    private readonly PersonSoldierProgress soldierProgress;
    private readonly ISoldierPassport soldierPassport;
    private readonly SoldierConfiguration soldierConfiguration;
    private readonly IInventoryAccess<Medal> medalsInventory;
    private readonly IPriceCollector priceCollector;

    public PlayerSoldierRankProgress(ISoldierPassport soldierPassport, ISoldierComponent soldierComponent, IInventoryAccess<Medal> medalsInventory, PersonSoldierProgress soldierProgress, IPriceCollector priceCollector)
    {
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        this.soldierConfiguration = gameConfigProvider.SoldierConfiguration;
        this.medalsInventory = medalsInventory;
        this.soldierComponent = soldierComponent;
        this.soldierProgress = soldierProgress;
        this.soldierPassport = soldierPassport;
        this.priceCollector = priceCollector;
    }

    public event Action<SoldierRank> RankUpgraded;

    public Price RankUpPrice
    {
        // Priced for the rank after the current one, so the value changes once the rank is set.
        get { return this.soldierConfiguration.GetSoldierRankUpPrice(this.soldierPassport.Rarity, this.soldierProgress.Rank.Next()); }
    }

    public bool CanUpgradeRank()
    {
        // Conditions short-circuit in order, so at max rank the medal and price lookups for
        // Rank.Next() are skipped. The soldier must also be exactly at the highest level of the
        // current rank.
        return !this.soldierProgress.IsMaxRank && this.HasRequiredMedals() && this.priceCollector.CanCoverPrice(this.RankUpPrice) && this.soldierProgress.Level == this.soldierProgress.MaxLevelForRank;
    }

    /// <summary>
    /// Does nothing if CanUpgradeRank is false. Money and medals are taken before the event fires,
    /// and the listener sets the new rank only afterwards, so both costs are computed for the same
    /// target rank.
    /// </summary>
    public void UpgradeRank()
    {
        if (this.CanUpgradeRank())
        {
            this.SendUpgradeRankRequest();
            this.ConsumeMoney();
            this.ConsumeMedals();
            this.OnRankUpgraded(this.soldierProgress.Rank.Next());
        }
    }

    public IList<MedalRepresentaionData> GetMedalsRepresentationData()
    {
        var medalsRepresentationData = new List<MedalRepresentaionData>();
        IEnumerable<MedalRequirement> requiredMedals = this.soldierConfiguration.GetRankUpMedalRequirements(this.soldierPassport.Rarity, this.soldierProgress.Rank.Next());

        foreach (MedalRequirement medalRequirement in requiredMedals)
        {
            // Requirements with a count of zero are skipped and not shown.
            if (medalRequirement.Count > 0)
            {
                Medal medal = this.CreateMedal(medalRequirement);
                int requiredCount = medalRequirement.Count;
                int storedCount = this.medalsInventory.GetCount(m => m.IsIdentical(medal));
                var item = new MedalRepresentaionData { Medal = medal, RequiredCount = requiredCount, StoredCount = storedCount };
                medalsRepresentationData.Add(item);
            }
        }

        return medalsRepresentationData;
    }

    public bool HasRequiredMedals()
    {
        IEnumerable<MedalRequirement> requiredMedals = this.soldierConfiguration.GetRankUpMedalRequirements(this.soldierPassport.Rarity, this.soldierProgress.Rank.Next());
        var medals = this.medalsInventory.GetItemStacks().ToArray();
        foreach (MedalRequirement medalRequirement in requiredMedals)
        {
            if (medalRequirement.Count > 0)
            {
                Medal requiredMedal = this.CreateMedal(medalRequirement);
                // Each requirement needs one stack of an identical medal that holds at least the
                // required count by itself.
                if (!medals.Any(quantity => quantity.Item.IsIdentical(requiredMedal) && quantity.Count >= medalRequirement.Count))
                {
                    return false;
                }
            }
        }

        return true;
    }

    private void ConsumeMoney()
    {
        this.priceCollector.PayPrice(this.RankUpPrice);
        // RankUpPrice is read again for logging; the rank has not changed yet, so the amount
        // matches what was paid.
        AnalyticLogger.LogCashSpent(AnalyticLogger.CashSpentReason.RankUp, (int)this.RankUpPrice.Amount);
    }

    private void ConsumeMedals()
    {
        IEnumerable<MedalRequirement> medalsRequirements = this.soldierConfiguration.GetRankUpMedalRequirements(this.soldierPassport.Rarity, this.soldierProgress.Rank.Next());
        IEnumerable<Medal> requiredMedals = this.GetRequiredMedals(medalsRequirements);
        this.medalsInventory.TakeItems(requiredMedals);
    }

    private IEnumerable<Medal> GetRequiredMedals(IEnumerable<MedalRequirement> medalsRequirements)
    {
        var requiredMedals = new List<Medal>();
        foreach (MedalRequirement medalRequirement in medalsRequirements)
        {
            // Expands each requirement into one Medal per required unit; a count of 3 gives three
            // medals to TakeItems, and a count of zero adds none.
            for (int i = 0; i < medalRequirement.Count; i++)
            {
                Medal medal = this.CreateMedal(medalRequirement);
                requiredMedals.Add(medal);
            }
        }

        return requiredMedals;
    }

    private Medal CreateMedal(MedalRequirement medalRequirement)
    {
        // Special medals also carry the soldier's class. An unknown name logs an error and falls
        // back to a basic medal of the same tier.
        switch (medalRequirement.MedalName)
        {
            case MedalName.Alpha:
                var alphaMedalIdentity = new AlphaMedalIdentity(medalRequirement.MedalTier);
                return new AlphaMedal(alphaMedalIdentity);

            case MedalName.Basic:
                var basicMedalIdentity = new BasicMedalIdentity(medalRequirement.MedalTier);
                return new Medal(basicMedalIdentity);

            case MedalName.Special:
                var specialMedalIdentity = new SpecialMedalIdentity(medalRequirement.MedalTier, this.soldierPassport.Class);
                return new SpecialMedal(specialMedalIdentity);

            default:
                Logger.LogError("Cannot define class of the required medal.");
                var identity = new BasicMedalIdentity(medalRequirement.MedalTier);
                return new Medal(identity);
        }
    }

    private void SendUpgradeRankRequest()
    {
        IAsyncOperation<EventArgs> asyncOperation = this.soldierComponent.UpdagradeSoldierRank(this.soldierPassport.Id);
        // The returned operation is sent but not waited on; the local payment and event follow
        // right away.
        asyncOperation.Send();
    }

    private void OnRankUpgraded(SoldierRank rank)
    {
        var handler = this.RankUpgraded;
        if (handler != null)
        {
            handler(rank);
        }
    }
}
