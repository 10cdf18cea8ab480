/*
 * End-of-battle reward menu screen. Show runs the presenter's Setup, and Back hands off to the
 * presenter.
 */
using UnityEngine;

public sealed class BattleEndRewardScreen : MenuScreen
{
    [SerializeField]
    private BattleEndRewardPresenter presenter;

    /// <summary>
    /// The context menu entry lets Show run from the Inspector.
    /// </summary>
    [ContextMenu("Show")]
    public override void Show()
    {
        base.Show();

        presenter.Setup();
    }

    public override void Back()
    {
        presenter.ProcessBack();
    }
}
