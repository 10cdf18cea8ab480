/*
 * Lets the player rename their army. The button starts text entry through the device's
 * touch-screen keyboard when it is supported, and through an input popup otherwise. The entered
 * name goes to PlayerName.Validate, and its Validated event opens a confirmation dialog that is
 * either free or priced in gold. Confirming logs analytics and calls PlayerName.Change, and its
 * Changed event refreshes the label. A progress HUD is shown before each waiting step and hidden
 * in the matching handler, and SetPlayerName must run before input starts because every step uses
 * the stored PlayerName.
 */
using System;
using Dranera.Unity;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class PlayerRenameView : MonoBehaviour
{
    [Tooltip("Button initiating the army rename.")]
    [SerializeField]
    private UIEventButton startRenameButton;

    [Tooltip("Object responsible for handling input on the native touch-screen keyboard of device.")]
    [SerializeField]
    private TouchScreenKeyboardInput touchScreenInput;

    [Tooltip("Label visualizing the name of the army.")]
    [SerializeField, OptionalProperty]
    private UILabel nameLabel;

    /// <summary>
    /// The PlayerName whose events are subscribed. It is null before SetPlayerName and after Clean,
    /// and Clean uses that null to decide whether there are handlers to remove.
    /// </summary>
    private PlayerName playerName;

    private void Awake()
    {
        startRenameButton.Click += StartRenameButton_Click;
        touchScreenInput.InputDone += TouchScreenInput_InputDone;
        touchScreenInput.InputCanceled += TouchScreenInput_InputCanceled;
    }

    private void OnDestroy()
    {
        Clean();
    }

    public void SetPlayerName(PlayerName playerName)
    {
        // Clean detaches the handlers from any previous PlayerName first, so replacing the name
        // does not leave the old object raising events into this view.
        Clean();

        this.playerName = playerName;
        // nameLabel is optional. Unity's bool conversion is false for an unassigned label, so the
        // text is only set when a label exists.
        if (nameLabel)
        {
            nameLabel.text = playerName.Value;
        }

        AddEventHandlers();
    }

    private void Clean()
    {
        if (playerName != null)
        {
            RemoveEventHandlers();
            playerName = null;
        }
    }

    private void AddEventHandlers()
    {
        playerName.Changed += PlayerName_Changed;
        playerName.Validated += PlayerName_Validated;
    }
    
    private void RemoveEventHandlers()
    {
        playerName.Changed -= PlayerName_Changed;
        playerName.Validated -= PlayerName_Validated;
    }

    private void StartInput()
    {
        if (touchScreenInput.IsSupported)
        {
            // The HUD stays visible while the native keyboard is open, and InputDone or
            // InputCanceled hides it.
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            // Starts the keyboard with an empty string, so the current name is not prefilled.
            touchScreenInput.StartInput(string.Empty, TouchScreenKeyboardType.Default, UIInputValidation.ValidateToPrevious);
        }
        else
        {
            ShowInputPopup();
        }
    }

    private void ValidateName(string name)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        // Trims before validating, so leading or trailing spaces never reach PlayerName.
        // PlayerName_Validated hides the HUD shown here.
        playerName.Validate(name.Trim());
    }

    private void ChangeName(string newName)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        // PlayerName_Changed hides the HUD shown here once the change is reported.
        playerName.Change(newName);
    }

    private void ShowRenameConfirmationPopup(string newName)
    {
        // The price is read when the dialog opens and captured by the closures below, so the
        // amount logged after confirmation is the amount that was shown.
        var changeNamePriceGold = playerName.NameChangePriceGold;

        var title = Loc.GetTranslation("PopupSettings", "ChangeArmyNameTitle");
        var message = Loc.GetTranslation("PopupSettings", "ChangeArmyNameText");
        var translatedMessage = string.Format(message, newName);

        // A free rename gets a yes/no dialog and goes ahead only on Yes. A priced rename, for
        // example 100, gets a price dialog showing 100 gold, and its action runs when the player
        // confirms.
        if (changeNamePriceGold == 0)
        {
            Action<DialogResult> callback = result =>
            {
                if (result == DialogResult.Yes)
                {
                    ChangeName(newName, changeNamePriceGold);
                }
            };

            PopupManager.ShowActionConfirmationDialog(title, translatedMessage, callback);
        }
        else
        {
            Action action = () =>
            {
                ChangeName(newName, changeNamePriceGold);
            };

            PopupManager.ShowPriceConfirmationDialog(title, translatedMessage, new Dranera.Troopers.Common.Price(Dranera.Troopers.Common.PriceType.Gold, changeNamePriceGold), action);
        }
    }

    private void ChangeName(string newName, int changeNamePriceGold)
    {
        // Coin spending is logged only for a paid rename. The rename itself is logged either way,
        // with 0 as the price for a free one.
        if (changeNamePriceGold != 0)
        {
            AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.ArmyRename, "Army_rename", changeNamePriceGold);
        }

        AnalyticLogger.LogArmyRename(changeNamePriceGold);

        // Calls the one-argument overload, which performs the actual change.
        ChangeName(newName);
    }

    private void ShowInputPopup()
    {
        const string title = "CHANGE NAME";
        const string message = "Wag1, bro! Enter new name.";
        string buttonLabel = Loc.GetTranslation("PopupSettings", "ChangeNameButton");
        const string inputPlaceholder = "";

        // A popup submit goes straight to ValidateName and skips the empty-name check that the
        // keyboard path does in TouchScreenInput_InputDone.
        PopupManager.ShowInputPopup(title, message, buttonLabel, inputPlaceholder, ValidateName, UIInputValidation.Validate);
    }
    
    private void ShowWrongNameSpecifiedHint()
    {
        string hint = Loc.GetTranslation("PopupSettings", "WrongNameSpecified");

        Singleton<UIHintController>.Instance.ShowHint(hint, Constants.Colors.WHITE);
    }

    private void StartRenameButton_Click()
    {
        StartInput();
    }

    private void TouchScreenInput_InputDone(string inputResult)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        // Trims before the empty check, so input such as "   " becomes empty and shows the
        // wrong-name hint instead of being validated.
        inputResult = inputResult.Trim();
        if (string.IsNullOrEmpty(inputResult))
        {
            ShowWrongNameSpecifiedHint();
        }
        else
        {
            ValidateName(inputResult);
        }
    }

    private void TouchScreenInput_InputCanceled()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void PlayerName_Validated(string resultName)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        // The confirmation uses the name returned by validation, not the raw input.
        ShowRenameConfirmationPopup(resultName);
    }

    private void PlayerName_Changed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        if (nameLabel)
        {
            nameLabel.text = playerName.Value;
        }
    }
}
