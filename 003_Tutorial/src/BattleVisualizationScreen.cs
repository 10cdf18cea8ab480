/*
 * Menu screen that enables the battle presenter when shown and disables it when hidden. It answers
 * Back by showing the application quit popup instead of navigating back.
 */
using UnityEngine;

public sealed class BattleVisualizationScreen : MenuScreen
{
    [SerializeField]
    private BattleVisualizationPresenter battlePresenter;

    public override void Show()
    {
        base.Show();

        battlePresenter.Enable();
    }

    public override void Hide()
    {
        base.Hide();

        battlePresenter.Disable();
    }

    public override void Back()
    {
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowApllicationQuitPopup();
    }
}
