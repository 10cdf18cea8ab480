/*
 * Menu screen that hands its lifecycle to a BattleSetupPresenter: Show enables it, Hide disables
 * it, and Back asks for leave confirmation instead of navigating away.
 */
using UnityEngine;

public sealed class BattleSetupScreen : MenuScreen
{
    [SerializeField]
    private BattleSetupView view;
    private BattleSetupPresenter setupBattlePresenter;

    private BattleSetupPresenter SetupBattlePresenter
    {
        get
        {
            // Created on first access from the game context and scene singletons, so the presenter
            // keeps the location that was current at that moment for every later Show.
            if (setupBattlePresenter == null)
            {
                setupBattlePresenter = new BattleSetupPresenter(view, GameContext.Game.AuthorizationController,
                    (BattleLocation) GameContext.Game.CurrentLocation, Singleton<BattleCameraTweenTransform>.Instance,
                    Singleton<BattleVisualizer>.Instance, Singleton<BattleCameraManager>.Instance,
                    Singleton<Grid>.Instance, Singleton<SoldierSelector>.Instance);
            }

            return setupBattlePresenter;
        }
    }

    public override void Show()
    {
        base.Show();
        SetupBattlePresenter.Enable();
    }

    public override void Hide()
    {
        base.Hide();
        SetupBattlePresenter.Disable();
    }

    public override void Back()
    {
        SetupBattlePresenter.ShowLeaveConfirmationPopup();
    }
}
