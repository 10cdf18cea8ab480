/*
 * Shows a person-controlled soldier's progress: its level within the current rank as "Level N/M"
 * text, and an optional experience progress bar. Show must run first, because it stores the
 * progress that the text mask reads for the rank's level span. ChangeExperienceIncreaseAmount
 * later feeds extra experience into the bar and animates the level number. The number is
 * highlighted when that extra experience raises the level. An optional button shows a localized
 * description of experience.
 */
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class PersonSoldierProgressView : MonoBehaviour
{
    /// <summary>
    /// The numeric view places its value into this mask.
    /// </summary>
    private const string LEVEL_IN_RANK_MASK = "{0}";
    /// <summary>
    /// "[-]" ends the color started for the level number, so the "/max" part goes back to the
    /// label's previous color.
    /// </summary>
    private const string MAX_LEVEL_IN_RANK_MASK = "[-]/{0}";

    [Tooltip("Object responsible for visualization of soldier's level in rank."), SerializeField]
    private UINumericValueView levelInRankView;
    [Tooltip("Object responsible for interacting with experience view."), OptionalProperty, SerializeField]
    private UITransparentEventButton aboutExperienceButton;
    [Tooltip("Object responsible for visualization experience progress."), OptionalProperty, SerializeField]
    private UITrainingProgressbar experienceProgress;

    private PersonSoldierProgress soldierProgress;

    /// <summary>
    /// The cast throws if the progress is not a PersonSoldierProgress, so only person-soldier
    /// progress may be passed in.
    /// </summary>
    public void Show(ISoldierProgress soldierProgress, Rarity soldierRarity)
    {
        this.soldierProgress = (PersonSoldierProgress)soldierProgress;
        UpdateView(this.soldierProgress, soldierRarity);
    }

    /// <summary>
    /// The level is highlighted only when the increased level in rank is above the current one. For
    /// example, going from 2 to 3 is highlighted, while staying at 2 is not.
    /// </summary>
    public void ChangeExperienceIncreaseAmount(SoldierExperienceChangeData experienceChangeData)
    {
        experienceProgress.AddTrainingExperience(experienceChangeData.ExperienceIncreaseAmountChangeValue);
        SetLevelInRankValueAnimated(experienceChangeData.IncreasedSoldierLevelInRank, 
            experienceChangeData.IncreasedSoldierLevelInRank > experienceChangeData.SoldierLevelInRank);
    }

    /// <summary>
    /// Levels in rank are zero-based in the model, so 1 is added for display; a level in rank of 0
    /// shows as 1.
    /// </summary>
    private void SetLevelInRankValueAnimated(int newLevelInRank, bool highlightLevel)
    {
        levelInRankView.SetValueAnimated(newLevelInRank + 1, GetLevelInRankTextMask(highlightLevel), 1f);
    }

    private void SetLevelInRankValue(int levelInRank, bool highlightLevel)
    {
        levelInRankView.SetValue(levelInRank + 1, GetLevelInRankTextMask(highlightLevel));
    }

    private void UpdateView(PersonSoldierProgress soldierProgress, Rarity soldierRarity)
    {
        if (experienceProgress)
        {
            // The progress bar is built from the soldier's progress and rarity only when the
            // optional bar is assigned.
            DynamicSoldierExperienceConfiguration experienceProcessConfiguration = new DynamicSoldierExperienceConfiguration(soldierProgress, soldierRarity);
            experienceProgress.Initialize(new SoldierExperienceUpdateProcess(experienceProcessConfiguration));
        }

        SetLevelInRankValue(soldierProgress.LevelInRank, false);
    }

    /// <summary>
    /// The rank's size is its inclusive level span. For example, MinLevelForRank 5 and
    /// MaxLevelForRank 9 give 9 - 5 + 1 = 5, so the tail reads "[-]/5".
    /// </summary>
    private string GetLevelInRankTextMask(bool highlightLevel)
    {
        string highlightColorText = (highlightLevel ? "[ffe13cff]" : "[ffffff]");
        string maxLevelForRankText = string.Format(MAX_LEVEL_IN_RANK_MASK, soldierProgress.MaxLevelForRank - soldierProgress.MinLevelForRank + 1);
        return SoldierLocUtils.GetLocalizedLevelInRank() + " " + highlightColorText + LEVEL_IN_RANK_MASK + maxLevelForRankText;
    }

    private void ShowExperienceDescriptionHint()
    {
        string hintText = SoldierLocUtils.GetExperienceLocalizedDescription();

        UIHintController hintController = Singleton<UIHintController>.Instance;
        hintController.ShowHint(hintText, Constants.Colors.WHITE);
    }

    private void ExperienceButton_Click()
    {
        ShowExperienceDescriptionHint();
    }

    /// <summary>
    /// The hint button is optional, so the view subscribes only when it is assigned.
    /// </summary>
    private void Awake()
    {
        if (aboutExperienceButton)
        {
            aboutExperienceButton.Click += ExperienceButton_Click;
        }
    }
}
