/*
 * Shows what a soldier's rank-up requires: one medal requirement view per required medal, a price
 * confirmation, and a notice while the rank's max level is not reached. The price confirmation
 * appears only once the soldier is at the rank's max level. It is set to disabled-interactive when
 * medals are lacking. A confirmed price is raised as RankUpConfirmed, with a click sound. The
 * confirmation's disabled event is raised as RequiredMedalsLacked. SoldierRankUpVisualizationInfo
 * reads every value live from the soldier's progress on each access.
 */
using _Project.Code.Assembly_CSharp;
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierRankUpView : MonoBehaviour
{
    public event Action RankUpConfirmed;
    public event Action RequiredMedalsLacked;

    [SerializeField]
    private UIPriceConsumeConfirmation priceConsumeConfirmation;
    [SerializeField]
    private MedalRequirementView[] medalsRequirementViews;
    [SerializeField]
    private GameObject requiredMaxLevelForRankInfo;
    [SerializeField]
    private UIRedraw viewRedraw;

    private void Awake()
    {
        priceConsumeConfirmation.PriceConsumeConfirmed += PriceConsumeConfirmation_PriceConsumeConfirmed;
        priceConsumeConfirmation.PriceConsumeConfirmationDisabled += PriceConsumeConfirmation_PriceConsumeConfirmationDisabled;
    }

    public void Show(SoldierRankUpVisualizationInfo visualizationInfo)
    {
        // The update runs inside the redraw helper's callback, not directly.
        viewRedraw.Redraw(() => UpdateView(visualizationInfo));
    }

    public void ShowRequiredMedalsLackedHint()
    {
        string text = HintLocUtils.GetRankUpRequiredMedalsLackedHint();

        UIHintController hintController = Singleton<UIHintController>.Instance;
        hintController.ShowHint(text, Constants.Colors.WHITE);
    }

    /// <summary>
    /// All medal views are hidden first, so views left over from a rank with more medals do not
    /// stay visible.
    /// </summary>
    private void UpdateView(SoldierRankUpVisualizationInfo visualizationInfo)
    {
        DisableAllMedalsRequirementViews();

        SetupMedalRequirementsViews(visualizationInfo.MedalsRepresentationData);
        SetupPriceConsumeConfirmation(visualizationInfo.RankUpPrice, visualizationInfo.HasRequiredMedals, visualizationInfo.IsMaxLevelForRankAchieved);
        SetupRequiredMaxLevelForRankInfo(visualizationInfo.IsMaxLevelForRankAchieved);
    }

    private void SetupMedalRequirementsViews(IList<MedalRepresentaionData> medalsRepresentationData)
    {
        // Medal views are a fixed preset array; an error is logged when the rank asks for more
        // medals than there are views.
        if (medalsRepresentationData.Count > medalsRequirementViews.Length)
        {
            Logger.LogError("Count of required medals more than preset of medals views.", "UI");
        }

        for (int i = 0; i < medalsRepresentationData.Count; i++)
        {
            MedalRequirementView view = medalsRequirementViews[i];
            view.Setup(medalsRepresentationData[i].Medal, medalsRepresentationData[i].StoredCount, medalsRepresentationData[i].RequiredCount);
            view.gameObject.SetActive(true);
        }
    }

    private void DisableAllMedalsRequirementViews()
    {
        foreach (MedalRequirementView view in medalsRequirementViews)
        {
            view.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For example, at max level with missing medals, the price is shown but the button is put in
    /// the disabled-interactive state. Below max level, the confirmation is hidden whatever the
    /// medals.
    /// </summary>
    private void SetupPriceConsumeConfirmation(Price rankUpPrice, bool hasRequiredMedals, bool isMaxLevelForRankAchieved)
    {
        if (isMaxLevelForRankAchieved)
        {
            priceConsumeConfirmation.Show(rankUpPrice, true);

            if (!hasRequiredMedals)
            {
                priceConsumeConfirmation.SetState(UIEventButton.UIEventButtonState.DisabledInteractive);
            }
        }
        else
        {
            priceConsumeConfirmation.Hide();
        }
    }

    /// <summary>
    /// This notice is the counterpart of the price confirmation: it is visible only while the
    /// confirmation is hidden.
    /// </summary>
    private void SetupRequiredMaxLevelForRankInfo(bool isMaxLevelForRankAchieved)
    {
        requiredMaxLevelForRankInfo.SetActive(!isMaxLevelForRankAchieved);
    }

    private void PriceConsumeConfirmation_PriceConsumeConfirmed()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);

        OnRankUpConfirmed();
    }

    private void PriceConsumeConfirmation_PriceConsumeConfirmationDisabled()
    {
        OnRequiredMedalsLacked();
    }

    /// <summary>
    /// The delegate is copied to a local before the null check, so a subscriber removed between the
    /// check and the call cannot cause a null invocation.
    /// </summary>
    private void OnRankUpConfirmed()
    {
        Action handler = RankUpConfirmed;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnRequiredMedalsLacked()
    {
        Action handler = RequiredMedalsLacked;
        if (handler != null)
        {
            handler();
        }
    }
}

public sealed class SoldierRankUpVisualizationInfo
{
    private readonly PlayerSoldierProgress soldierProgress;

    /// <summary>
    /// Only the progress is stored; each property below queries it again, so values reflect the
    /// progress at the time they are read.
    /// </summary>
    public SoldierRankUpVisualizationInfo(PlayerSoldierProgress soldierProgress)
    {
        this.soldierProgress = soldierProgress;
    }

    public IList<MedalRepresentaionData> MedalsRepresentationData
    {
        get { return soldierProgress.RankProgress.GetMedalsRepresentationData(); }
    }

    public Price RankUpPrice
    {
        get { return soldierProgress.RankProgress.RankUpPrice; }
    }

    public bool HasRequiredMedals
    {
        get { return soldierProgress.RankProgress.HasRequiredMedals(); }
    }

    /// <summary>
    /// For example, Level 9 with MaxLevelForRank 9 is true, and 8 is false; the comparison is exact
    /// equality.
    /// </summary>
    public bool IsMaxLevelForRankAchieved
    {
        get { return soldierProgress.Level == soldierProgress.MaxLevelForRank; }
    }
}
