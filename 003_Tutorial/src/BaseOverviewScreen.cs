using Dranera.Unity;
using UnityEngine;

/// <summary>
/// Home base screen. The camera and gestures are turned off while the chat is expanded so drags
/// stay in the chat.
/// </summary>
public sealed class BaseOverviewScreen : MenuScreen
{
    [SerializeField]
    private BaseOverviewView baseOverviewView;

    private BaseOverviewPresenter presenter;

    public override bool IsCameraControllerEnabled
    {
        get
        {
            return base.IsCameraControllerEnabled && !baseOverviewView.IsChatExpanded;
        }
    }

    public override bool IsGestureNavigationAllowed
    {
        get
        {
            return base.IsGestureNavigationAllowed && !baseOverviewView.IsChatExpanded;
        }
    }

    private BaseOverviewPresenter Presenter
    {
        get
        {
            // The presenter is created on first use rather than in Awake, so the singletons and
            // player inventories only need to exist by the first Show or Hide.
            return presenter ?? (presenter = new BaseOverviewPresenter(
                baseOverviewView,
                Singleton<PlayerSoldiersDisposition>.Instance.ReserveSoldiersDisposition, 
                Singleton<MilitaryBaseCameraManager>.Instance,
                GameContext.Game.Player.GetInventoryAccess<Chest>(),
                GameContext.Game.Player.GetInventoryAccess<DraftCard>()));
        }
    }

    public override void Show()
    {
        // Shown again while shown (the initial screen, then the camera anchor's), the presenter is
        // enabled once, so Hide's Disable removes all its handlers.
        bool wasActive = IsActive;
        base.Show();
        if (!wasActive)
        {
            Presenter.Enable();
        }
    }

    public override void Hide()
    {
        base.Hide();
        Presenter.Disable();
    }

    /// <summary>
    /// Back from the base asks whether to quit the application instead of moving to another screen.
    /// </summary>
    public override void Back()
    {
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowApllicationQuitPopup();
    }
}
