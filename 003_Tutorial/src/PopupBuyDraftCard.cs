/*
 * Popup for buying a draft card. A PremiumSummonPresenter built in Awake over the serialized view
 * handles setup and purchase. When the presenter signals that the popup should close after
 * acquiring, the popup hides the popups and current screen, moves the base camera to the
 * recruitment center, waits briefly and opens recruitment.
 */
using Dranera.Troopers;
using Dranera.Unity;
using UnityEngine;

public sealed class PopupBuyDraftCard : Popup
{
	[SerializeField]
	private PremiumSummonView view;
	private PremiumSummonPresenter presenter;

	protected override void Awake()
	{
		base.Awake();

		// The presenter exists only after Awake, so SetupDraftCardProduct depends on Awake having
		// already run.
		presenter = new PremiumSummonPresenter(view);
		presenter.ClosePopupAfterAcquiring += Presenter_ClosePopupAfterAcquiring;
	}

	public void SetupDraftCardProduct(IDraftCardProduct product)
	{
		presenter.Setup(product);
	}

	private void Presenter_ClosePopupAfterAcquiring()
	{
		ShowRecruitment();
	}
	
	private void ShowRecruitment()
	{
		// The actions run in array order, so hiding, the camera move, the wait and the recruitment
		// screen happen one after another.
		ExecutingAction[] actions =
		{
			new FunctionalityAction(PopupManager.HideActivePopups),
			new FunctionalityAction(MenuScreensController.HideCurrentScreen),
			new FunctionalityAction(delegate
			{
				Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.RecruitmentCenter);
			}),
			new WaitForSecondsAction(0.3f),
			new FunctionalityAction(MenuScreensController.MilitaryBase.ShowRecruitment)
		};

		ExecutingAction.ExecuteSequence(actions);
	}
}
