/*
 * Drives what the player sees after recruiting soldiers. For one recruit, it subscribes to that
 * soldier's level and rank upgrades in the army and starts the rookie animation. When that
 * animation ends, it either finishes at once or, for a duplicate, plays a timed hint sequence that
 * ends with the draft reward popup. For several recruits, it shows a summary popup whose callback
 * shows the draft reward after a delay. Finish drops the soldier subscriptions and ends the rookie
 * visualization.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Unity;

using UnityEngine;

/// <summary>
/// The visualization of soldier rookie showing.
/// Show rank upgraded and level upgraded if was.
/// </summary>
public sealed class RecruitmentVisualization
{
    private const float DELAY_BETWEEN_HINTS = 0.5f;
    private const float DELAY_BEFORE_REWARDS_POPUP = 1.0f;

    private readonly IArmy army;
    private readonly RookieVizualization rookieVisualization;

    /// <summary>
    /// Reward from the latest Start call. ShowDraftReward reads it, so Start must run before any
    /// path reaches that method.
    /// </summary>
    private ApplicableReward draftReward;
    /// <summary>
    /// The single recruit being shown and its army counterpart. Both are null outside a
    /// single-soldier run and are cleared together by RemoveSoldier.
    /// </summary>
    private RecruitedSoldier recruitedSoldier;
    private PlayerSoldier recruitedSoldierInArmy;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecruitmentVisualization"/> class.
    /// </summary>
    /// <param name="army">The army.</param>
    /// <param name="rookieVisualization">The rookie visualization.</param>
    public RecruitmentVisualization(IArmy army, RookieVizualization rookieVisualization)
    {
        this.army = army;
        this.rookieVisualization = rookieVisualization;
        // These handlers read recruitedSoldier, so they rely on a single-soldier Start having run
        // before the rookie visualization raises them.
        this.rookieVisualization.RecruitmentAnimationFinished += SoldierAnimation_RecruitmentAnimationFinished;
        this.rookieVisualization.SoldierSelected += RookieVisualization_SoldierSelected;
    }

    /// <summary>
    /// The visualization finished.
    /// </summary>
    public event Action VisualizationFinished;

    /// <summary>
    /// Starts recruitment visualization.
    /// </summary>
    /// <param name="recruitedSoldiersSummary">The recruited soldiers summary.</param>
    /// <param name="draftReward">The draft reward.</param>
    /// <param name="isOneSoldierRecruited">If set to <c>true</c> [is one soldier recruited].</param>
    public void Start(IList<RecruitedSoldier> recruitedSoldiersSummary, ApplicableReward draftReward, bool isOneSoldierRecruited)
    {
        this.draftReward = draftReward;

        if (isOneSoldierRecruited)
        {
            // First throws on an empty list, so this path needs at least one entry; any later
            // entries are ignored.
            ShowOneSoldier(recruitedSoldiersSummary.First());
        }
        else
        {
            ShowMultipleSoldiers(recruitedSoldiersSummary);
        }
    }

    /// <summary>
    /// Finishes the visualization.
    /// </summary>
    public void Finish()
    {
        RemoveSoldier();
        rookieVisualization.FinishVisualization();
    }

    private void ShowDraftReward()
    {
        // VisualizationFinished is raised before the popup opens. An empty reward value shows no
        // popup at all.
        OnVisualizationFinished();

        if (!draftReward.Value.IsEmpty())
        {
            PopupManager.ShowDraftReward(draftReward);
        }
    }

    private void ShowOneSoldier(RecruitedSoldier soldier)
    {
        // Drops the subscriptions of any previous soldier, so upgrade effects play only for the
        // new one.
        RemoveSoldier();

        recruitedSoldier = soldier;
        recruitedSoldierInArmy = army.GetSoldier(soldier.SoldierPassport.Id);
        recruitedSoldierInArmy.LevelUpgraded += RecruitedSoldierInArmy_LevelUpgraded;
        recruitedSoldierInArmy.RankUpgraded += RecruitedSoldierInArmy_RankUpgraded;
        rookieVisualization.StartVisualization(soldier.SoldierPassport);
    }

    private void ShowMultipleSoldiers(IList<RecruitedSoldier> recruitedSoldiersSummary)
    {
        Action showRewards = () =>
            {
                // Runs when the summary popup invokes its callback; the reward appears half a
                // second later.
                FunctionalityAction.ExecuteDelayed(ShowDraftReward, 0.5f);
            };

        PopupManager.ShowRecruitedSoldiers(recruitedSoldiersSummary, showRewards);
    }

    private void RemoveSoldier()
    {
        if (recruitedSoldierInArmy != null)
        {
            recruitedSoldierInArmy.LevelUpgraded -= RecruitedSoldierInArmy_LevelUpgraded;
            recruitedSoldierInArmy.RankUpgraded -= RecruitedSoldierInArmy_RankUpgraded;
            recruitedSoldier = null;
            recruitedSoldierInArmy = null;
        }
    }

    private void ShowDuplicatedSoldierInfo(RecruitedSoldier soldier)
    {
        // Order: interaction is blocked and the duplicate hint shows. The contribution hint
        // follows 0.5 s later, and the reward popup comes 1.0 s after that, raising
        // VisualizationFinished. Only then is interaction restored.
        var showHints = new ExecutingAction[]
            {
                new FunctionalityAction(rookieVisualization.DisableInteraction),
                new FunctionalityAction(ShowSoldierDuplicateHint),
                new WaitForSecondsAction(DELAY_BETWEEN_HINTS),
                new FunctionalityAction(() => ShowDuplicatedSoldierContributionHint(soldier.Contribution)),
                new WaitForSecondsAction(DELAY_BEFORE_REWARDS_POPUP),
                new FunctionalityAction(ShowDraftReward),
                new FunctionalityAction(rookieVisualization.EnableInteraction)
            };

        ExecutingAction.ExecuteSequence(showHints);
    }

    private void ShowSoldierDuplicateHint()
    {
        Singleton<UIHintController>.Instance.ShowHint(
            Loc.GetTranslation("RecruitmentScreen", "DuplicateTrooperHint"), 
            Constants.Colors.WHITE);
    }

    private void ShowDuplicatedSoldierContributionHint(RecruitedSoldierContribution contribution)
    {
        // Upgrading a signature skill that is already at max parameter level shows no second hint.
        // UnlockSignatureSkill picks the unlock text; any other contribution picks the level-up
        // text.
        if (contribution == RecruitedSoldierContribution.UpgradeSignatureSkill)
        {
            var soldierSkill = (SoldierSignatureSkill)recruitedSoldierInArmy.Skills.SignatureSkill;
            if (soldierSkill.IsMaxParametersLevelReached)
            {
                // signature skill has max param level, no hint for that case
                return;
            }
        }

        var locKey = contribution == RecruitedSoldierContribution.UnlockSignatureSkill ? "SignatureAbilityUnlockedHint" : "SignatureAbilityLevelUpHint";
        Singleton<UIHintController>.Instance.ShowHint(
            Loc.GetTranslation("RecruitmentScreen", locKey),
            Constants.Colors.WHITE);
    }

    private void RecruitedSoldierInArmy_RankUpgraded(PlayerSoldier soldier)
    {
        rookieVisualization.ShowRankUpEffect();
    }

    private void RecruitedSoldierInArmy_LevelUpgraded(PlayerSoldier soldier)
    {
        rookieVisualization.ShowLevelUpEffect();
    }

    private void SoldierAnimation_RecruitmentAnimationFinished()
    {
        // NothingNew finishes without hints and without the draft reward popup. Any other
        // contribution is treated as a duplicate.
        if (recruitedSoldier.Contribution != RecruitedSoldierContribution.NothingNew)
        {
            ShowDuplicatedSoldierInfo(recruitedSoldier);
        }
        else
        {
            OnVisualizationFinished();
        }
    }

    private void RookieVisualization_SoldierSelected(SoldierDispositionInfo soldierDisposition)
    {
        // Opens the preview for the current single recruit, so recruitedSoldier must be set.
        MenuScreensController.MilitaryBase.ShowPlayerSoldier(new PlayerRookiesPreview(recruitedSoldier.SoldierPassport, rookieVisualization));
    }

    private void OnVisualizationFinished()
    {
        var handler = VisualizationFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
