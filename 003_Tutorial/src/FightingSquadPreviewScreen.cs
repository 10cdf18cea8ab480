/*
 * Hosts the fighting squad preview as a menu screen. Start builds a presenter from the view, the
 * fighters disposition, the camera pivot and the player's army. PvESetup or PvPSetup stores the
 * squad and a mode-specific behaviour, and Show hands both to the presenter, so one of the setup
 * methods has to run before Show.
 */
using UnityEngine;

public sealed class FightingSquadPreviewScreen : MenuScreen
{
    [SerializeField]
    private FightingSquadPreviewView view;

    [SerializeField]
    private FightingSquadPreviewCameraPivot fightingSquadPreviewCameraPivot;

    private FightingSquadPreviewPresenter presenter;

    private IPlayerFightingSquad fightingSquad;

    private FightingSquadPreviewBehaviour behaviour;

    private void Start()
    {
        presenter = new FightingSquadPreviewPresenter(
            view, Singleton<PlayerSoldiersDisposition>.Instance.FightersDisposition, fightingSquadPreviewCameraPivot, GameContext.Game.Player.Army);
    }

    public void PvESetup(IPlayerFightingSquad fightingSquad)
    {
        this.fightingSquad = fightingSquad;
        behaviour = new PvEPreviewBehaviour(GameContext.Game.Player, Singleton<MilitaryBaseCameraManager>.Instance, GameContext.Game);
    }

    public void PvPSetup(IArena arena)
    {
        fightingSquad = arena.FightingSquad;
        behaviour = new PvPPreviewBehaviour(arena, Singleton<MilitaryBaseCameraManager>.Instance);
    }

    [ContextMenu("Show")]
    public override void Show()
    {
        base.Show();
        presenter.ShowView(fightingSquad, behaviour);
    }

    public override void Hide()
    {
        // The presenter hides its content before the base screen is hidden; Show does the reverse,
        // activating the screen first and then filling it.
        presenter.HideView();
        base.Hide();
    }

    public override void Back()
    {
        // Back is handled entirely by the presenter, and the base Back is not called.
        presenter.ProcessBack();
    }
}
