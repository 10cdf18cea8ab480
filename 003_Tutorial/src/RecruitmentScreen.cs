/*
 * Menu screen wrapping the recruitment presenter: Start builds the presenter from the game context
 * and singletons, and Show, Hide and Back delegate to it. Calling Show or Back before Start would
 * find no presenter.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class RecruitmentScreen : MenuScreen
{
	[Tooltip("View which handles all interaction with draft cards.")]
	[SerializeField]
	private RecruitmentCardsView view;

	private RecruitmentPresenter presenter;

	private void Start()
	{
		var army = GameContext.Game.Player.Army;
		var recruitmentCenter = GameContext.Game.Player.RecruitmentCenter;
		var authController = GameContext.Game.AuthorizationController;
		var recruitmentVisualization = new RecruitmentVisualization(army, Singleton<PlayerSoldiersDisposition>.Instance.RookieVisualization);
		presenter = new RecruitmentPresenter(view, recruitmentCenter, authController, Singleton<MilitaryBaseCameraManager>.Instance, recruitmentVisualization);
	}

	public override void Show()
	{
        // base.Show runs before Enable, and base.Hide runs before Disable.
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
