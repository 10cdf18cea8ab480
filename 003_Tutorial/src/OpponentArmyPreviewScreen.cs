/*
 * Menu screen that hosts the opponent preview presenter. Setup must run before Show, because Show
 * uses both the presenter and the arena it stores. A scope combining this screen and the opponent
 * soldier screen hides and destroys the presenter when it exits. The screen also listens for the
 * arena countdown while shown and offers the expiry popup.
 */
using System;
using UnityEngine;

public class OpponentArmyPreviewScreen : MenuScreen
{
    [SerializeField]
    private OpponentArmySlotsController opponentSlotsController;
    
    [SerializeField]
    private SlotsLineNavigation slotsLineNavigation;

    [SerializeField]
    private OpponentArmyPreviewView view;

    private OpponentArmyPreviewPresenter presenter;
    private UICompositeScope screenScope;
    private IArena arena;

    private IMilitaryBaseCameraNavigation CameraNavigation
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    protected override void Awake()
    {
        base.Awake();
        var scope1 = MenuScreensController.CreateScreenScope<OpponentArmyPreviewScreen>();
        var scope2 = MenuScreensController.CreateScreenScope<OpponentSoldierPreviewScreen>();
        // The scope groups this screen with the opponent soldier preview screen. Its Exit is what
        // tears down the presenter.
        screenScope = new UICompositeScope(new IUIScope[] { scope1, scope2 }, new IUIScope[0]);
        screenScope.Exit += new Action(ScreenScope_Exit);
    }

    /// <summary>
    /// DestroyPresenter runs first so the presenter's subscriptions are removed even if the scope
    /// never exited.
    /// </summary>
    private void OnDestroy()
    {
        DestroyPresenter();

        if (screenScope != null)
        {
            screenScope.Exit -= new Action(ScreenScope_Exit);
        }
    }

    public override void Show()
    {
        base.Show();
        presenter.Present();

        // This subscription is paired with the removal in Hide.
        arena.CountdownTimer.ProcessCompleted += new Action<Runnable>(CountdownTimer_ProcessCompleted);
    }

    public override void Hide()
    {
        base.Hide();
        arena.CountdownTimer.ProcessCompleted -= new Action<Runnable>(CountdownTimer_ProcessCompleted);
    }

    public override void Back()
    {
        presenter.ProcessBack();
    }

    /// <summary>
    /// Any earlier presenter is cleared first, so calling Setup again does not leave old handlers
    /// attached.
    /// </summary>
    public void Setup(IArenaOpponentsProvider opponentProvider, int squadPower, IArena arena)
    {
        DestroyPresenter();
        this.arena = arena;
        presenter = new OpponentArmyPreviewPresenter(opponentProvider, opponentSlotsController, slotsLineNavigation, view, squadPower, arena, Singleton<MilitaryBaseCameraManager>.Instance);
    }

    private string GetExpiredPopupMessage()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredMessage");
    }

    private string GetExpiredPopupTitle()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredTitle");
    }

    private void NavigateToBaseOverview(Action onNavigationFinished)
    {
        var options = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
        CameraNavigation.Forward(MilitaryBaseCameraAnchorId.BaseOverview, options);
        onNavigationFinished();
    }

    private void ShowExpiredPopup()
    {
        string title = GetExpiredPopupTitle();
        string message = GetExpiredPopupMessage();
        Action onPopupClosed = delegate
        {
            NavigateToBaseOverview(MenuScreensController.MilitaryBase.ShowBaseOverview);
        };

        PopupManager.ShowActionConfirmationDialog(title, message, onPopupClosed);
    }
    
    /// <summary>
    /// Returns the camera to the base overview after the user confirms the popup.
    /// </summary>
    private void CountdownTimer_ProcessCompleted(Runnable runnable)
    {
        ShowExpiredPopup();
    }

    /// <summary>
    /// Hide runs before Clear so the view and slots are hidden while the presenter still exists.
    /// </summary>
    private void ScreenScope_Exit()
    {
        presenter.Hide();
        DestroyPresenter();
    }
    
    /// <summary>
    /// Clear unsubscribes the presenter, and setting it to null makes further calls do nothing.
    /// OnDestroy, Setup and ScreenScope_Exit all call this.
    /// </summary>
    private void DestroyPresenter()
    {
        if (presenter != null)
        {
            presenter.Clear();
            presenter = null;
        }
    }
}
