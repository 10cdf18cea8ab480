/*
 * Drives the training screen for one soldier. Badges move between the inventory list and the
 * selected slots, and the price confirmation trains the soldier. Each change goes to
 * SoldierTrainingProcess first, then both badge views and the train button are refreshed from it.
 * Clicks, holds and strong presses on inventory badges add one badge or as many as fit, and a hint
 * explains why a badge could not be added. Show must be called before any badge input, because the
 * handlers read SoldierTrainingProcess, which ResetView sets to null.
 */
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class SoldierTrainingView : MonoBehaviour
{
    [SerializeField] private ActiveBadgesView selectedBadgesView;
    [SerializeField] private InventoryBadgesView inventoryBadgesView;

    [SerializeField] private UIPriceConsumeConfirmation priceConsumeConfirmation;

    [SerializeField] private GameObject maxLevelInRankInfo;
    [SerializeField] private GameObject priceView;

    [SerializeField] private UILayout priceLayout;

    public SoldierTrainingProcess SoldierTrainingProcess { get; private set; }

    /// <summary>
    /// Set after a held badge could not be added and its hint was shown, so the click that ends the
    /// same press does not show the hint again. Cleared on each click and each strong press.
    /// </summary>
    private bool isImbossibleBadgeSelectionProcessed;

    private void Awake()
    {
        selectedBadgesView.BadgeSelected += SelectedBadgesView_BadgeSelected;
        selectedBadgesView.BadgeStrongPressed += SelectedBadgesView_BadgeStrongPressed;

        inventoryBadgesView.BadgeClicked += InventoryBadgesView_BadgeClicked;
        inventoryBadgesView.BadgeHeld += InventoryBadgesView_BadgeHeld;
        inventoryBadgesView.BadgeStrongPressed += InventoryBadgesView_BadgeStrongPressed;

        priceConsumeConfirmation.PriceConsumeConfirmed += PriceConsumeConfirmation_PriceConsumeConfirmed;
        priceConsumeConfirmation.PriceConsumeConfirmationDisabled += PriceConsumeConfirmation_PriceConsumeConfirmationDisabled;
    }

    public void Show(SoldierTrainingProcess soldierTrainingProcess)
    {
        SoldierTrainingProcess = soldierTrainingProcess;

        // Slots are emptied and the inventory is redrawn from the process. After a training, the
        // slots show nothing until the next selection.
        selectedBadgesView.ClearSlots();
        UpdateTrainButtonState();

        inventoryBadgesView.ShowBadges(soldierTrainingProcess.GetInventoryBadges());
    }

    public void ResetView()
    {
        // The button is disabled before the process is dropped. After this, Show is needed again
        // before any input.
        priceConsumeConfirmation.SetState(UIEventButton.UIEventButtonState.Disabled);
        SoldierTrainingProcess = null;
    }

    public GameObject GetRandomActiveBadge()
    {
        return selectedBadgesView.GetRandomBadge();
    }

    public GameObject GetRandomInactiveBadge()
    {
        return inventoryBadgesView.GetRandomBadge();
    }

    private void ShowMaxExperienceInRankAchievedHint()
    {
        const string Key = "MaxExperienceInRankAchievedHint";
        string localized = Loc.GetTranslation("SoldierPreviewScreen", Key);
        Singleton<UIHintController>.Instance.ShowHint(localized, Constants.Colors.WHITE);
    }

    private void ShowMaxNumberOfBagesSelectedHint()
    {
        const string Key = "AllTrainingBadgeSlotsOccupiedHint";
        string localized = Loc.GetTranslation("SoldierPreviewScreen", Key);
        Singleton<UIHintController>.Instance.ShowHint(localized, Constants.Colors.WHITE);
    }

    private void ShowRequiredBadgesLackedHint()
    {
        const string Key = "AddTrainingBageHint";
        string localized = Loc.GetTranslation("SoldierPreviewScreen", Key);
        Singleton<UIHintController>.Instance.ShowHint(localized, Constants.Colors.WHITE);
    }

    private void ShowSoldierHasMaxLevelInRank()
    {
        const string key = "CannotTrainMaxLevelInRank";
        string localized = Loc.GetTranslation("SoldierPreviewScreen", key);
        Singleton<UIHintController>.Instance.ShowHint(localized, Constants.Colors.WHITE);
    }

    private void UpdateTrainButtonState()
    {
        maxLevelInRankInfo.SetActive(SoldierTrainingProcess.IsSoldierHaveMaxLevelInRank);

        if (SoldierTrainingProcess.IsSoldierHaveMaxLevelInRank)
        {
            this.priceConsumeConfirmation.Hide();
        }
        else
        {
            var price = SoldierTrainingProcess.GetTrainPrice();

            priceConsumeConfirmation.Show(price, true);
            priceConsumeConfirmation.SetState(GetPriceButtonState());

            // A zero price keeps the confirmation button but hides the price display.
            this.priceView.SetActive(!price.IsZero);
        }

        // Runs after the price objects are toggled, so the layout reflects which ones are visible.
        priceLayout.Reposition();
    }

    private UIEventButton.UIEventButtonState GetPriceButtonState()
    {
        if (SoldierTrainingProcess.HasSelectedBadges)
        {
            return UIEventButton.UIEventButtonState.Enabled;
        }

        // Without selected badges the button is DisabledInteractive. The
        // PriceConsumeConfirmationDisabled handler below then shows the add-badge hint.
        return UIEventButton.UIEventButtonState.DisabledInteractive;
    }

    private void SelectBadge(TrainingBadge badge)
    {
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.EquipTone);

        // The process is updated before the views, because the special-badge flag and the
        // inventory list are both read from it.
        SoldierTrainingProcess.SelectTrainingBadge(badge);
        this.selectedBadgesView.AddBadge(badge, this.SoldierTrainingProcess.IsSpecialBadgeForSoldier(badge));

        this.inventoryBadgesView.ShowBadges(this.SoldierTrainingProcess.GetInventoryBadges());

        UpdateTrainButtonState();
    }

    private void SelectAllBadges(TrainingBadge badge)
    {
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.EquipTone);

        SoldierTrainingProcess.SelectTrainingBadge(badge);
        this.selectedBadgesView.AddBadge(badge, this.SoldierTrainingProcess.IsSpecialBadgeForSoldier(badge));

        this.inventoryBadgesView.ShowBadges(this.SoldierTrainingProcess.GetInventoryBadges());

        UpdateTrainButtonState();
    }

    private void DeselectBadge(TrainingBadge badge)
    {
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.RemoveTone);

        SoldierTrainingProcess.DeselectTrainingBadge(badge);
        selectedBadgesView.RemoveBadge(badge);

        this.inventoryBadgesView.ShowBadges(this.SoldierTrainingProcess.GetInventoryBadges());

        UpdateTrainButtonState();
    }

    private void DeselectStack(TrainingBadge badge)
    {
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.RemoveTone);

        // Removes the whole selected stack of this badge at once. It is reached through a strong
        // press on a selected slot.
        SoldierTrainingProcess.DeselectTrainingBadgesStack(badge);
        selectedBadgesView.RemoveStack(badge);

        this.inventoryBadgesView.ShowBadges(this.SoldierTrainingProcess.GetInventoryBadges());

        UpdateTrainButtonState();
    }

    private void TrainSoldier()
    {
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);

        SoldierTrainingProcess.Train();
        // Show rebuilds the screen from the same process after training, with a fresh price and
        // inventory.
        Show(SoldierTrainingProcess);
    }

    /// <summary>
    /// The checks run in priority order and only the first matching reason gets a hint. If none
    /// applies, for example when the badge is simply out of stock, nothing is shown.
    /// </summary>
    private void ProcessImpossibleTrainingBadgeSelection(TrainingBadge badge)
    {
        if (SoldierTrainingProcess.IsSoldierHaveMaxLevelInRank)
        {
            ShowSoldierHasMaxLevelInRank();
        }
        else if (SoldierTrainingProcess.IsTrainingReachesMaxLevel)
        {
            ShowMaxExperienceInRankAchievedHint();
        }
        else if (!SoldierTrainingProcess.HasEmptyOrCorrespondingSlot(badge))
        {
            ShowMaxNumberOfBagesSelectedHint();
        }
    }

    private void InventoryBadgesView_BadgeHeld(TrainingBadge badge)
    {
        // A badge can be added only when four things hold: the soldier is below max level in rank,
        // training would not reach max level, a slot is free or already holds this badge, and the
        // inventory still has an identical badge.
        bool canSelect = !SoldierTrainingProcess.IsSoldierHaveMaxLevelInRank
            && !SoldierTrainingProcess.IsTrainingReachesMaxLevel
            && SoldierTrainingProcess.HasEmptyOrCorrespondingSlot(badge)
            && SoldierTrainingProcess.GetInventoryBadges().FirstOrDefault(item => item.Item.IsIdentical(badge)) != null;

        if (canSelect)
        {
            SelectBadge(badge);
        }
        else if (!isImbossibleBadgeSelectionProcessed)
        {
            // The hint is shown once per press. The flag stops the click at release from showing
            // it again.
            ProcessImpossibleTrainingBadgeSelection(badge);
            isImbossibleBadgeSelectionProcessed = true;
        }
    }

    private void InventoryBadgesView_BadgeClicked(TrainingBadge badge)
    {
        bool canSelect = !SoldierTrainingProcess.IsSoldierHaveMaxLevelInRank
            && !SoldierTrainingProcess.IsTrainingReachesMaxLevel
            && SoldierTrainingProcess.HasEmptyOrCorrespondingSlot(badge)
            && SoldierTrainingProcess.GetInventoryBadges().FirstOrDefault(item => item.Item.IsIdentical(badge)) != null;

        if (canSelect)
        {
            SelectBadge(badge);
        }
        else if (!isImbossibleBadgeSelectionProcessed)
        {
            ProcessImpossibleTrainingBadgeSelection(badge);
        }

        // Cleared after every release, so the next press starts fresh.
        isImbossibleBadgeSelectionProcessed = false;
    }
    
    private void InventoryBadgesView_BadgeStrongPressed(TrainingBadge badge)
    {
        // Adds one badge at a time until a condition fails. For example, with 4 identical badges
        // in inventory and no other limit, all 4 are added and the loop stops when the inventory
        // lookup finds none.
        while (!SoldierTrainingProcess.IsSoldierHaveMaxLevelInRank
            && !SoldierTrainingProcess.IsTrainingReachesMaxLevel
            && SoldierTrainingProcess.HasEmptyOrCorrespondingSlot(badge)
            && SoldierTrainingProcess.GetInventoryBadges().FirstOrDefault(item => item.Item.IsIdentical(badge)) != null)
        {
            SelectBadge(badge);
        }

        // Runs after the loop so the limit that stopped it gets its hint. When the stock simply
        // ran out, no check matches and nothing is shown.
        ProcessImpossibleTrainingBadgeSelection(badge);

        isImbossibleBadgeSelectionProcessed = false;
    }

    private void SelectedBadgesView_BadgeSelected(TrainingBadge badge)
    {
        DeselectBadge(badge);
    }

    private void SelectedBadgesView_BadgeStrongPressed(TrainingBadge badge)
    {
        DeselectStack(badge);
    }

    private void PriceConsumeConfirmation_PriceConsumeConfirmed()
    {
        TrainSoldier();
    }

    private void PriceConsumeConfirmation_PriceConsumeConfirmationDisabled()
    {
        ShowRequiredBadgesLackedHint();
    }
}
