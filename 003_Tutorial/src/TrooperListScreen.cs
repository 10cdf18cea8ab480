/*
 * Menu screen that creates the trooper list presenter in Start from the player's army, current PvE
 * mission and equipment workshop, then enables it on Show and clears it on Hide.
 */
using UnityEngine;

public sealed class TrooperListScreen : MenuScreen
{
	[SerializeField]
	private TrooperListView view;

	private TrooperListPresenter presenter;

	private void Start()
	{
		presenter = new TrooperListPresenter(
			view,
			GameContext.Game.Player.Army,
			GameContext.Game.Player.PvEProgress.CurrentMission,
			GameContext.Game.Player.EquipmentWorkshop);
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
}
