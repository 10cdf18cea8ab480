/*
 * Toggles the equipment warehouse panel and its access button through two transitions. A collider
 * gates input to the panel: input is blocked as soon as hiding starts and is unblocked only when
 * the panel's Shown event fires, so the panel takes no input while it is animating in.
 */
using System;
using UnityEngine;
using Dranera.Unity;
using Dranera.Troopers.Common;
using Dranera.Unity.UI;
using Dranera.Unity.UI.Extensions;

public sealed class EquipmentWorkshopAccessView : MonoBehaviour
{
    [Tooltip("Object responsible for animated show/hide of the view.")]
    [SerializeField]
    private UITransition viewAnimation;

    [Tooltip("Object responsible for animated show/hide of the button.")]
    [SerializeField]
    private UITransition buttonAnimation;

    [Tooltip("Button which shows/hides the view with soldier equipment warehouse.")]
    [SerializeField]
    private UIEventButton accessButton;

    [Tooltip("Collider which blocks input on UI of the soldier equipment warehouse.")]
    [SerializeField]
    private Collider blockInputCollider;

    public bool IsInventoryVisible
    {
        get
        {
            return viewAnimation.IsVisible;
        }
    }

    private void Awake()
    {
        accessButton.Click += AccessButton_Click;
        // Input is re-enabled from the Shown event rather than in ShowView, so it waits for the
        // show transition to report completion.
        viewAnimation.Shown += View_Shown;
    }

    public void ShowView()
    {
        viewAnimation.Show(false);
        buttonAnimation.Show(false);
    }

    public void HideView(bool instantly = false)
    {
        // Input is blocked before the hide transition starts.
        DisableWorkshopViewInput();
        viewAnimation.Hide(instantly);
        buttonAnimation.Hide(instantly);
    }

    private void EnableWorkshopViewInput()
    {
        // An enabled collider blocks input; disabling it lets input reach the panel.
        blockInputCollider.enabled = false;
    }

    private void DisableWorkshopViewInput()
    {
        blockInputCollider.enabled = true;
    }

    private void SwapAccesButton()
    {
        // This runs before the panel toggles, so IsVisible here reflects the state the click is
        // leaving.
        if (viewAnimation.IsVisible) 
        {
            buttonAnimation.Hide(false);
        } 
        else 
        {
            buttonAnimation.Show(false);
        }
    }

    private void AccessButton_Click()
    {
        SwapAccesButton();
        if (viewAnimation.IsVisible)
        {
            HideView();
        }
        else
        {
            ShowView();
        }
    }

    private void View_Shown()
    {
        EnableWorkshopViewInput();
    }
}
