/*
 * Menu screen hosting the workbench. Start builds a WorkbenchPresenter from the player's workbench
 * and the scene singletons. Show and Hide enable and disable the presenter, and Back passes to it.
 * Because the presenter exists only after Start, calling Show earlier would throw a
 * NullReferenceException.
 */
using UnityEngine;

/// <summary>
/// Script, which handles interaction of workbench and a player.
/// </summary>
public sealed class WorkbenchScreen : MenuScreen
{
    [Tooltip("Script which handles all interaction with workbench.")]
    [SerializeField]
    private WorkbenchView view;

    private WorkbenchPresenter presenter;

    
    private void Start()
    {
        presenter = new WorkbenchPresenter(
            GameContext.Game.Player.Workbench,
            Singleton<WorkbenchController>.Instance,
            Singleton<MilitaryBaseCameraManager>.Instance,
            view);
    }

    public override void Show()
    {
        base.Show();
        presenter.Enable();
    }

    public override void Hide()
    {
        base.Hide();
        presenter.Disable();
    }

    public override void Back()
    {
        presenter.ProcessBack();
    }
}
