/*
 * Shared base for the screen that previews a player's fighting squad before a fight. Subclasses
 * supply the mode-specific actions, expiry checks and event wiring. Activate subscribes the
 * subclass handlers and then checks expiry at once, so a mode that has already expired shows its
 * popup straight away; Deactivate unsubscribes them. Both back navigation and the expired popup's
 * confirm jump the camera instantly to the base overview before opening the next menu screen.
 */
using System;


public abstract class FightingSquadPreviewBehaviour
{
	private readonly IMilitaryBaseCameraNavigation cameraNavigation;

    protected FightingSquadPreviewBehaviour(IMilitaryBaseCameraNavigation cameraNavigation)
	{
		this.cameraNavigation = cameraNavigation;
	}

	public abstract bool IsPreviewLastScreenBeforeBattle { get;}
	public abstract bool IsInstantCompleteAvailable { get; }
	public abstract int InstantCompleteRequiredEnergy { get; }

	public void Activate()
	{
		AddEventHandlers();
		CheckExpiration();
	}

	public void Deactivate()
	{
		RemoveEventHandlers();
	}

	public abstract void ShowNextScreen();

	public void ShowPrevScreen()
	{
		NavigateToBaseOverview(MenuScreensController.MilitaryBase.ShowMissionSelectionScreen);
	}

	public abstract void InstantComplete();

	public abstract void ShowEditingScreen();

	public abstract bool TryGetRecomendedRating(out int recomendedRating);

	protected abstract void AddEventHandlers();

	protected abstract void CheckExpiration();

	protected void ShowExpiredPopup()
	{
		var titleLocalizationKey = GetExpiredPopupTitle();
		var messageLocalizationKey = GetExpiredPopupMessage();
		// Runs only after the player confirms the dialog, and returns to the base overview rather
		// than to mission selection.
		Action expiredCallback = () => NavigateToBaseOverview(MenuScreensController.MilitaryBase.ShowBaseOverview);
		PopupManager.ShowActionConfirmationDialog(titleLocalizationKey,
			messageLocalizationKey,
			expiredCallback);
	}

	protected abstract string GetExpiredPopupMessage();

	protected abstract string GetExpiredPopupTitle();

	protected abstract void RemoveEventHandlers();

	private void NavigateToBaseOverview(Action onNavigationFinished)
	{
		var options = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
		cameraNavigation.Forward(MilitaryBaseCameraAnchorId.BaseOverview, options);
		onNavigationFinished();
	}
}
