/*
 * Drives the equipment details panel. Setup takes a fitting room, fills the parameter, ability and
 * set-bonus subviews from it, and shows or hides the set, salvage, remove and upgrade controls
 * according to its flags. Clicks and price confirmations come back to handlers that act through
 * the fitting room. Set, remove and salvage are not run here; they are wrapped as callbacks in the
 * Closed event args. Upgrade runs at once, rebuilds the panel from the returned fitting room and
 * raises EquipmentUpgraded. Setup must run before any control is used, since every handler reads
 * the stored fitting room.
 */
using Dranera.Unity;
using Dranera.Unity.Localization;

using System;

using UnityEngine;
using Dranera.Utils.Unity;

public sealed class EquipmentInfoView : MonoBehaviour
{
    [Tooltip("Object visualizing common parameters of soldier equipment.")]
    [SerializeField]
    private EquipmentParametersView parametersView;

    [Tooltip("View visualizing the set of soldier abilities received by equipping the equipment item.")]
    [SerializeField]
    private PopupEquipmentInfoAbilitiesView abilitiesView;

    [Tooltip("View visualizing the set of soldier abilities provided by collecting the set of equipment.")]
    [SerializeField]
    private SoldierAbilitiesView setBonusAbilitiesView;

    [Tooltip("Button initiating setting of the equipment item in soldier's equipment set.")]
    [SerializeField]
    private UIEventButton setButton;

    [Tooltip("Button initiating salvage of the equipment item.")]
    [SerializeField]
    private UIEventButton salvageButton;

    [Tooltip("View showing the price of removing of the equipment.")]
    [SerializeField]
    private UIPriceConsumeConfirmation removePriceConsumeConfirmation;

    [Tooltip("View showing the price of upgrading of the equipment.")]
    [SerializeField]
    private UIPriceConsumeConfirmation upgradePriceConsumeConfirmation;

    [Tooltip("Object responsible for playing animation of equipment item upgrade.")]
    [SerializeField]
    private UIControlAnimation upgradeAnimation;

    /// <summary>
    /// Current fitting room, replaced on each Setup (including the one after an upgrade) and read
    /// by every click and confirmation handler.
    /// </summary>
    private EquipmentItemFittingRoom itemFittingRoom;

    /// <summary>
    /// Raised with the action the owner should run after closing; PopupEquipmentInfo hides the
    /// popup when it receives it.
    /// </summary>
    public event Action<EquipmentInfoClosedEventArgs> Closed;

    public event Action EquipmentUpgraded;

    /// <summary>
    /// Subscriptions are made once per component here, so Setup can be called repeatedly, for
    /// example after an upgrade, without adding duplicate handlers.
    /// </summary>
    private void Start()
    {
        setButton.Click += SetButton_Click;
        salvageButton.Click += SalvageButton_Click;
        removePriceConsumeConfirmation.PriceConsumeConfirmed += RemovePriceConsumeConfirmation_PriceConsumeConfirmed;
        upgradePriceConsumeConfirmation.PriceConsumeConfirmed += UpgradePriceConsumeConfirmation_PriceConsumeConfirmed;
    }

    public void Setup(EquipmentItemFittingRoom itemFittingRoom)
    {
        this.itemFittingRoom = itemFittingRoom;

        parametersView.Setup(itemFittingRoom);
        abilitiesView.Setup(itemFittingRoom);

        // Set bonus abilities come from the item's set info and do not depend on any fitting room
        // flag.
        SetupEquipmentSetBonusAbilities(itemFittingRoom.Item);
        SetupButtons();
    }

    private void SetupEquipmentSetBonusAbilities(EquipmentItem item)
    {
        var setInfo = item.GetEquipmentSetInfo();
        setBonusAbilitiesView.Setup(setInfo.Abilities);
    }

    private void SetupButtons()
    {
        TryShowUpgrdadeButton();
        TryShowRemoveButton();
        TryShowSetButton();

        // Salvage has no price confirmation; its button only toggles visibility, and a click asks
        // for a yes/no dialog first.
        salvageButton.gameObject.SetActive(itemFittingRoom.IsItemForSalvage);
    }

    private void TryShowRemoveButton()
    {
        if (itemFittingRoom.IsItemForRemovalFromSlot)
        {
            removePriceConsumeConfirmation.Show(itemFittingRoom.GetRemovePrice(), false);
        }
        else
        {
            removePriceConsumeConfirmation.Hide();
        }
    }

    private void TryShowUpgrdadeButton()
    {
        if (itemFittingRoom.IsItemForUpgrade)
        {
            upgradePriceConsumeConfirmation.Show(itemFittingRoom.GetUpgradePrice(), false);
        }
        else
        {
            upgradePriceConsumeConfirmation.Hide();
        }
    }

    private void TryShowSetButton()
    {
        if (itemFittingRoom.IsItemForSetToSlot)
        {
            // The state is only updated while the button is visible. When CanEquipItem is false
            // the button gets DisabledInteractive, and SetButton_Click answers with a hint instead
            // of equipping.
            var state = itemFittingRoom.CanEquipItem ?
                UIEventButton.UIEventButtonState.Enabled : UIEventButton.UIEventButtonState.DisabledInteractive;

            setButton.SetState(state);
        }

        setButton.gameObject.SetActive(itemFittingRoom.IsItemForSetToSlot);
    }

    private void PlayUpgradeAnimation()
    {
        // The upgrade animation starts 0.1 seconds after the call, after Setup has already
        // refreshed the subviews for the upgraded item.
        const float delayInSeconds = 0.1f;

        ExecutingAction.ExecuteSequence(new ExecutingAction[]
        {
            new WaitForSecondsAction(delayInSeconds),
            new FunctionalityAction(upgradeAnimation.Play)
        });
    }

    private void ShowActionConfirmationPopup(string title, string message, Action onAccept)
    {
        // Only a Yes result runs onAccept; any other result closes the dialog with no action.
        Action<DialogResult> onDialogResult = result =>
        {
            if (result == DialogResult.Yes)
            {
                onAccept();
            }
        };

        PopupManager.ShowActionConfirmationDialog(title, message, onDialogResult);
    }

    private void SetEquipmentItem()
    {
        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        audioController.PlayUISfx(AudioKeys.UISfx.EquipTone);

        // SetItem is passed as a method group and not invoked here; PopupEquipmentInfo hands the
        // args' callback to the popup as its after-close callback before hiding.
        var args = new EquipmentInfoClosedEventArgs(itemFittingRoom.SetItem);
        OnClosed(args);
    }

    private void RemoveEquipmentItem()
    {
        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        audioController.PlayUISfx(AudioKeys.UISfx.RemoveTone);

        var args = new EquipmentInfoClosedEventArgs(itemFittingRoom.RemoveItem);
        OnClosed(args);
    }

    private void UpgradeEquipmentItem()
    {
        // Unlike set, remove and salvage, the upgrade runs immediately. The returned fitting room
        // describes the upgraded item, and Setup re-reads every flag so the buttons and upgrade
        // progress match the new level.
        var upgradedItemFittingRoom = itemFittingRoom.UpgradeItem();
        Setup(upgradedItemFittingRoom);
        PlayUpgradeAnimation();
        OnEquipmentUpgraded();
    }

    private void SalvageEquipmentItem()
    {
        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        audioController.PlayUISfx(AudioKeys.UISfx.BreakDownSkillTone);

        var args = new EquipmentInfoClosedEventArgs(itemFittingRoom.SalvageItem);
        OnClosed(args);
    }

    private void ShowSlotAlreadyEquippedHint()
    {
        string hint = HintLocUtils.GetSlotAlreadyEquippedHint();
        Singleton<UIHintController>.Instance.ShowHint(hint, Constants.Colors.WHITE);
    }

    private void ShowRequireHigherSoldierRarityHint()
    {
        string hint = HintLocUtils.GetRequireHigherSoldierRarityHint(itemFittingRoom.Item);
        Singleton<UIHintController>.Instance.ShowHint(hint, Constants.Colors.WHITE);
    }

    private void HandleImpossibilitySetEquipment()
    {
        // Checks run in this order, so when the slot is taken and the rarity is also too low, only
        // the slot hint shows. For PlayerEquipmentItemFittingRoom, CanEquipItem is false exactly
        // when one of these two is true, so only other fitting rooms can reach the log branch.
        if (itemFittingRoom.IsSlotEquipped)
        {
            ShowSlotAlreadyEquippedHint();
        }
        else if (itemFittingRoom.IsRequiredHigherSoldierRarity)
        {
            ShowRequireHigherSoldierRarityHint();
        }
        else
        {
            Logger.LogError("Invalid inability set equipment handler.", "UI");
        }
    }

    private void RemovePriceConsumeConfirmation_PriceConsumeConfirmed()
    {
        RemoveEquipmentItem();
    }

    private void UpgradePriceConsumeConfirmation_PriceConsumeConfirmed()
    {
        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        audioController.PlayUISfx(AudioKeys.UISfx.UpgradeSkillTone);

        UpgradeEquipmentItem();
    }

    private void SetButton_Click()
    {
        if (itemFittingRoom.CanEquipItem)
        {
            SetEquipmentItem();
        }
        else
        {
            HandleImpossibilitySetEquipment();
        }
    }

    private void SalvageButton_Click()
    {
        var title = Loc.GetTranslation("PopupEquipmentInfo", "SalvageEquipmentConfirmationTitle");
        var message = Loc.GetTranslation("PopupEquipmentInfo", "SalvageEquipmentConfirmationText");

        ShowActionConfirmationPopup(title, message, SalvageEquipmentItem);
    }

    private void OnClosed(EquipmentInfoClosedEventArgs e)
    {
        // Copying the delegate to a local keeps the null check and the call on the same instance,
        // even if a subscriber detaches in between.
        var handler = Closed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnEquipmentUpgraded()
    {
        var handler = EquipmentUpgraded;
        if (handler != null)
        {
            handler();
        }
    }
}
