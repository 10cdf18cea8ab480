/*
 * Prepares and runs a soldier training session from chosen training badges. Callers select and
 * deselect badges one at a time or a whole stack at a time; each change recomputes the clamped
 * experience gain, refreshes StatsIncrease and raises ExperienceIncreaseAmountChanged. Experience
 * from badges is always capped at the amount required for the maximum level of the current rank.
 * Train then logs, sends the request to the soldier component, subtracts cash, takes the badges
 * from the inventory, clears the selection and raises SoldierTrained.
 */
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Provides a mechanism for increasing soldier experience and level.
/// </summary>
public sealed class PlayerSoldierTraining
{
    /// <summary>
    /// Limits how many distinct badge stacks may be selected; the selection methods do not check
    /// it, so callers use IsMaxBadgesVarietySelected to stop further picks.
    /// </summary>
    private const int MAX_BADGES_VARIATIONS_COUNT = 4;

    private readonly ISoldierComponent soldierComponent;
    private readonly PersonSoldierProgress soldierProgress;
    private readonly ISoldierPassport soldierPassport;
    private readonly PlayerResources resources;
    private readonly TrainingConfiguration trainingConfiguration;
    private readonly SoldierConfiguration soldierConfiguration;
    private readonly IInventoryAccess<TrainingBadge> badgesInventory;
    /// <summary>
    /// Holds one stack per group of identical badges (as judged by IsItem.IsIdentical), with Count
    /// as the number of that badge chosen; the capacity only preallocates and does not bound the
    /// list.
    /// </summary>
    private readonly List<InventoryItemStack<TrainingBadge>> selectedBadges;

    public PlayerSoldierTraining(ISoldierPassport soldierPassport, ISoldierComponent soldierComponent,
        PlayerResources resources, IInventoryAccess<TrainingBadge> badgesInventory, PersonSoldierProgress soldierProgress)
    {
        var config = new GameConfigProvider();
        this.trainingConfiguration = config.TrainingConfiguration;
        this.soldierConfiguration = config.SoldierConfiguration;

        this.soldierComponent = soldierComponent;
        this.soldierProgress = soldierProgress;
        this.soldierPassport = soldierPassport;
        this.resources = resources;
        this.badgesInventory = badgesInventory;
        this.selectedBadges = new List<InventoryItemStack<TrainingBadge>>(MAX_BADGES_VARIATIONS_COUNT);

        // Stays Empty until a selection change recomputes it, and ResetBadgesSelection sets it
        // back to Empty.
        this.StatsIncrease = Dranera.Troopers.Common.SoldierStats.Empty;
    }

    /// <summary>
    /// Occurs when soldier is trained.
    /// </summary>
    public event Action<SoldierTrainedEventArgs> SoldierTrained;

    /// <summary>
    /// Occurs when soldier experience increase amount calculation changed.
    /// </summary>
    public event Action<SoldierExperienceIncreaseAmountChangedEventArgs> ExperienceIncreaseAmountChanged;

    /// <summary>
    /// Gets a value indicating whether all allowed badges varieties counts are consumed.
    /// </summary>
    public bool IsMaxBadgesVarietySelected
    {
        get { return selectedBadges.Count >= MAX_BADGES_VARIATIONS_COUNT; }
    }

    /// <summary>
    /// Gets a value indicating how many soldier stats will be increased after currently selected badges will be applied.
    /// </summary>
    public Dranera.Troopers.Common.SoldierStats StatsIncrease { get; private set; }

    /// <summary>
    /// Gets a value indicating whether at least one badge is selected.
    /// </summary>
    public bool IsActive
    {
        get { return selectedBadges.Count > 0; }
    }

    /// <summary>
    /// Gets training badges consumed for training.
    /// </summary>
    public List<InventoryItemStack<TrainingBadge>> SelectedBadges
    {
        get { return selectedBadges; }
    }

    private int IncreasedLevel
    {
        get
        {
            // The badge experience is already clamped, so this level never exceeds the max level
            // for the current rank.
            var increasedExperience = soldierProgress.Experience + GetBadgesExperience(SelectedBadges);
            return soldierConfiguration.GetLevel(soldierPassport.Rarity, increasedExperience);
        }
    }

    private int IncreasedLevelInRank
    {
        get
        {
            int increasedExperience = soldierProgress.Experience + GetBadgesExperience(SelectedBadges);
            return soldierConfiguration.GetLevelInRank(soldierPassport.Rarity, soldierProgress.Rank, increasedExperience);
        }
    }

    /// <summary>
    /// Returns training <see cref="Price"/>.
    /// </summary>
    /// <returns>Cost of training.</returns>
    public Price GetTrainPrice()
    {
        // Sums the per-rarity cash price times the stack count; for example 3 badges at 100 plus 1
        // at 250 gives 550, and an empty selection gives 0.
        var cashPrice = selectedBadges.Sum(
            stack => trainingConfiguration.GetTrainingPriceCash(stack.Item.Rarity) * stack.Count
        );
        return new Price(PriceType.Cash, cashPrice);
    }

    /// <summary>
    /// Returns a value indicating whether selected training badges are able to level max soldier level with current rank.
    /// </summary>
    /// <returns>true if experience lacked to maximize level with current rank only; otherwise false.</returns>
    public bool IsMaximizeSoldierLevelInRank()
    {
        int badgesExperience = GetBadgesExperience(SelectedBadges);
        int maxLevel = soldierConfiguration.GetMaxLevelForRank(soldierPassport.Rarity, soldierProgress.Rank);
        int maxEperienceForRankLevel = soldierConfiguration.GetRequiredExperience(soldierPassport.Rarity, maxLevel);
        // True when current experience plus the clamped badge experience reaches the experience
        // required for the rank's max level; since the gain is clamped, reaching exactly that
        // amount is the usual true case.
        return maxEperienceForRankLevel <= badgesExperience + soldierProgress.Experience;
    }

    /// <summary>
    /// Executes training with supplied training badges.
    /// </summary>
    public void Train()
    {
        // Experience and both levels are computed before anything is consumed, because
        // ConsumeBadges clears the selection and these values depend on it.
        var trainingBadgesExperience = GetBadgesExperience(selectedBadges);
        int fromLevel = soldierConfiguration.GetLevel(soldierPassport.Rarity, soldierProgress.Experience);
        int toLevel = soldierConfiguration.GetLevel(soldierPassport.Rarity, soldierProgress.Experience + trainingBadgesExperience);

        AnalyticLogger.LogTrooperTraining(soldierPassport, trainingBadgesExperience, fromLevel, toLevel, (int)GetTrainPrice().Amount);
        // The result of the request is not waited for; cash and badges are taken locally right
        // after it is sent.
        SendTrainRequest(selectedBadges);
        // Must run before ConsumeBadges, since the price is read from the selection, which
        // ConsumeBadges empties; the other order would charge 0.
        ConsumeMoney();
        ConsumeBadges(selectedBadges);

        var eventArgs = new SoldierTrainedEventArgs(trainingBadgesExperience);
        OnSoldierTrained(eventArgs);
    }

    /// <summary>
    /// Selects a single training badge to train.
    /// </summary>
    /// <param name="trainingBadge">Badge thats used in training</param>
    public void SelectTrainingBadge(TrainingBadge trainingBadge)
    {
        // Measured before the badge is added, so it is the extra experience this badge brings on
        // top of the current selection, and 0 once the cap is reached.
        int experienceIncreaseAmount = GetSelectedBadgesExperienceIncreaseDelta(trainingBadge);

        var stack = selectedBadges.FirstOrDefault(s => s.Item.IsIdentical(trainingBadge));
        if (stack != null)
        {
            stack.Count++;
        }
        else
        {
            // A badge with no identical stack starts a new stack of one.
            selectedBadges.Add(new InventoryItemStack<TrainingBadge>(trainingBadge, 1));
        }

        ChangeExperienceIncreaseAmount(experienceIncreaseAmount);
    }

    /// <summary>
    /// Deselects one single training badge from already selected ones.
    /// </summary>
    /// <param name="trainingBadge">Badge thats used in training</param>
    public void DeselectTrainingBadge(TrainingBadge trainingBadge)
    {
        var stack = selectedBadges.FirstOrDefault(s => s.Item.IsIdentical(trainingBadge));

        // Cannot deselect what is not selected.
        if (stack != null)
        {
            stack.Count--;
            if (stack.Count <= 0)
            {
                // Empty stacks are removed so IsActive and the variety count stay correct.
                selectedBadges.Remove(stack);
            }
        }

        // Measured after removal, so it equals the experience the removed badge added under the
        // cap, negated.
        int selectedBadgesExperienceIncreaseDelta = -1 * GetSelectedBadgesExperienceIncreaseDelta(trainingBadge);
        ChangeExperienceIncreaseAmount(selectedBadgesExperienceIncreaseDelta);
    }

    /// <summary>
    /// Deselect all training badge entries from one single stack.
    /// </summary>
    /// <param name="trainingBadge">Badge thats used in training</param>
    public void DeselectTrainingBadgesStack(TrainingBadge trainingBadge)
    {
        var stack = selectedBadges.FirstOrDefault(s => s.Item.IsIdentical(trainingBadge));

        int countOfBadgesInEntireStack = 0;
        if (stack != null)
        {
            countOfBadgesInEntireStack = stack.Count;

            stack.Count = 0;
            selectedBadges.Remove(stack);
        }

        // The single-badge gain is measured with the whole stack already removed and then scaled
        // by its count; for a 50-experience badge stacked 3 times with no cap reached this gives
        // -150, and 0 when the badge was not selected.
        int selectedBadgesExperienceIncreaseDelta = -1 * GetSelectedBadgesExperienceIncreaseDelta(trainingBadge) * countOfBadgesInEntireStack;
        ChangeExperienceIncreaseAmount(selectedBadgesExperienceIncreaseDelta);
    }

    /// <summary>
    /// Resets training badge selection.
    /// </summary>
    public void ResetBadgesSelection()
    {
        // No ExperienceIncreaseAmountChanged event is raised here.
        selectedBadges.Clear();
        StatsIncrease = Dranera.Troopers.Common.SoldierStats.Empty;
    }

    private void ConsumeBadges(IList<InventoryItemStack<TrainingBadge>> badges)
    {
        // The same list is handed to the inventory before it is cleared by the reset.
        badgesInventory.TakeItems(badges);
        ResetBadgesSelection();
    }

    private void ConsumeMoney()
    {
        var cashPrice = GetTrainPrice();
        resources.SubtractCash((int)cashPrice.Amount);

        AnalyticLogger.LogCashSpent(AnalyticLogger.CashSpentReason.Training, (int)cashPrice.Amount);
    }

    private int GetBadgesExperience(IList<InventoryItemStack<TrainingBadge>> badges)
    {
        int badgesExperience = trainingConfiguration.GetTrainingExperienceAmount(badges, soldierPassport.Class);
        int increasedExperience = soldierProgress.Experience + badgesExperience;
        // Caps experience at the max level of the current rank; for example current 900, badges
        // 300, required 1000 gives min(1200, 1000) = 1000, so the method returns 100.
        int experienceRequiredForMaxLevel = soldierConfiguration.GetRequiredExperience(soldierPassport.Rarity, soldierProgress.MaxLevelForRank);
        increasedExperience = Math.Min(increasedExperience, experienceRequiredForMaxLevel);
        return increasedExperience - soldierProgress.Experience;
    }

    private int GetSelectedBadgesExperienceIncreaseDelta(TrainingBadge badge)
    {
        int experienceWithSelectedBadges = soldierProgress.Experience + GetBadgesExperience(selectedBadges);
        int badgeExperience = trainingConfiguration.GetTrainingExperienceAmount(badge, soldierPassport.Class);
        int experienceRequiredForMaxLevel = soldierConfiguration.GetRequiredExperience(soldierPassport.Rarity, soldierProgress.MaxLevelForRank);
        int experienceWithNewBadge = Math.Min(experienceWithSelectedBadges + badgeExperience, experienceRequiredForMaxLevel);
        // With 950 from the current selection, a badge worth 80 and a cap of 1000, this returns
        // 50.
        return experienceWithNewBadge - experienceWithSelectedBadges;
    }

    private void SendTrainRequest(IList<InventoryItemStack<TrainingBadge>> badges)
    {
        var convertedBadges = badges.Select(badge =>
            new InventoryItemIdentityStack(badge.Item.Identity, badge.Count));

        IAsyncOperation<EventArgs> trainResult = soldierComponent.TrainSoldier(soldierPassport.Id, convertedBadges);
        trainResult.Send();
    }

    private void ChangeExperienceIncreaseAmount(int amountOfTrainingSoldierExperience)
    {
        // The parameter only feeds the event; StatsIncrease is derived from levels alone, from the
        // current level to the level reached with the selected badges.
        StatsIncrease = GetStatsIncreaseBetweenLevels(soldierProgress.Level, IncreasedLevel);

        var args = new SoldierExperienceIncreaseAmountChangedEventArgs(amountOfTrainingSoldierExperience, soldierProgress.LevelInRank, IncreasedLevelInRank);
        OnExperienceIncreaseAmountChanged(args);
    }

    private Dranera.Troopers.Common.SoldierStats GetStatsIncreaseBetweenLevels(int from, int to)
    {
        // A selection that does not raise the level yields Empty rather than zeros computed from
        // the configuration.
        if (to > from)
        {
            int statAttackCurrent = soldierConfiguration.GetStatValue(SoldierStat.Attack, soldierPassport.Signature, soldierProgress.Rank, from);
            int statDefenseCurrent = soldierConfiguration.GetStatValue(SoldierStat.Defense, soldierPassport.Signature, soldierProgress.Rank, from);
            int statMaxHealthCurrent = soldierConfiguration.GetStatValue(SoldierStat.MaxHealth, soldierPassport.Signature, soldierProgress.Rank, from);
            int statSpeedCurrent = soldierConfiguration.GetStatValue(SoldierStat.Speed, soldierPassport.Signature, soldierProgress.Rank, from);
            // All ten lookups use the current rank, so the result is the growth from levels alone
            // within that rank; attack 40 at level 5 and 46 at level 7 gives 6.
            int statDodgeCurrent = soldierConfiguration.GetStatValue(SoldierStat.Dodge, soldierPassport.Signature, soldierProgress.Rank, from);

            int statAttackIncreased = soldierConfiguration.GetStatValue(SoldierStat.Attack, soldierPassport.Signature, soldierProgress.Rank, to);
            int statDefenseIncreased = soldierConfiguration.GetStatValue(SoldierStat.Defense, soldierPassport.Signature, soldierProgress.Rank, to);
            int statMaxHealthIncreased = soldierConfiguration.GetStatValue(SoldierStat.MaxHealth, soldierPassport.Signature, soldierProgress.Rank, to);
            int statSpeedIncreased = soldierConfiguration.GetStatValue(SoldierStat.Speed, soldierPassport.Signature, soldierProgress.Rank, to);
            int statDodgeIncreased = soldierConfiguration.GetStatValue(SoldierStat.Dodge, soldierPassport.Signature, soldierProgress.Rank, to);

            int statAttackIncreaseAmount = statAttackIncreased - statAttackCurrent;
            int statDefenseIncreaseAmount = statDefenseIncreased - statDefenseCurrent;
            int statMaxHealthIncreaseAmount = statMaxHealthIncreased - statMaxHealthCurrent;
            int statSpeedIncreaseAmount = statSpeedIncreased - statSpeedCurrent;
            int statDodgeIncreaseAmount = statDodgeIncreased - statDodgeCurrent;

            // The constructor takes MaxHealth, Attack, Defense, Speed, Dodge in that order, which
            // differs from the lookup order above.
            return new Dranera.Troopers.Common.SoldierStats(statMaxHealthIncreaseAmount, statAttackIncreaseAmount, statDefenseIncreaseAmount, statSpeedIncreaseAmount, statDodgeIncreaseAmount);
        }
        else
        {
            return Dranera.Troopers.Common.SoldierStats.Empty;
        }
    }

    private void OnSoldierTrained(SoldierTrainedEventArgs e)
    {
        // Copying the delegate first keeps the null check and the call on the same handler list.
        var handler = SoldierTrained;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnExperienceIncreaseAmountChanged(SoldierExperienceIncreaseAmountChangedEventArgs e)
    {
        var handler = ExperienceIncreaseAmountChanged;
        if (handler != null)
        {
            handler(e);
        }
    }
}
