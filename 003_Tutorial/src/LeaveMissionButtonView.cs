/*
 * Drives the leave-mission button. UpdateButtonState records whether leaving is safe and swaps the
 * background sprite and label. A click then raises LeaveApplied, either directly when leaving is
 * safe or only after the player answers Yes in a confirmation dialog.
 */
using System;
using UnityEngine;

public class LeaveMissionButtonView : MonoBehaviour
{
    private const string SAFETY_BACKGROUND_SPRITE = "IconMissionExit1";

    private const string UNSAFETY_BACKGROUND_SPRITE = "IconMissionExit2";

    [SerializeField]
    private UIEventButton leaveMissionButton;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private UILabel label;

    /// <summary>
    /// Defaults to false, so before UpdateButtonState is called a click goes through the
    /// confirmation dialog.
    /// </summary>
    private bool canLeaveMissionSafety;

    public event Action LeaveApplied;

    private void Awake()
    {
        leaveMissionButton.Click += LeaveMissionButton_Click;
    }

    public void UpdateButtonState(bool canLeaveMissionSafety)
    {
        this.canLeaveMissionSafety = canLeaveMissionSafety;
        // The flag chooses between two sprite names and between two translation keys in the
        // Mission table.
        background.TrySetSpritePicture(canLeaveMissionSafety ? SAFETY_BACKGROUND_SPRITE : UNSAFETY_BACKGROUND_SPRITE, true);
        var labelName = canLeaveMissionSafety ? "SafetyLeaveMissionButtonLabel" : "LeaveMissionButtonLabel";
        label.text = Loc.GetTranslation("Mission", labelName);
    }

    private void ShowLeaveConfirmationPopup()
    {
        var title = Loc.GetTranslation("Mission", "LeaveMissionTitle");
        var text = Loc.GetTranslation("Mission", "LeaveMissionMessage");
        Action<DialogResult> callback = (result) =>
            {
                // Any other dialog result closes the popup without raising LeaveApplied.
                if (result == DialogResult.Yes)
                {
                    OnLeaveApplied();
                }
            };

        PopupManager.ShowActionConfirmationDialog(title, text, callback);
    }

    private void LeaveMissionButton_Click()
    {
        if (canLeaveMissionSafety)
        {
            OnLeaveApplied();
        }
        else
        {
            ShowLeaveConfirmationPopup();
        }
    }

    private void OnLeaveApplied()
    {
        var handler = LeaveApplied;
        if (handler != null)
        {
            handler();
        }
    }
}
