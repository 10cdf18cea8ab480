/// <summary>
/// Preview behaviour for arena fights. The preview is not the last screen: Next opens the opponent
/// army preview with the arena squad's rating. Instant completion, its energy cost and a
/// recommended rating are not offered. Expiry follows the arena countdown timer: the popup shows at
/// once if the timer is not running on activation, and again if it completes while the screen is
/// active.
/// </summary>
public class PvPPreviewBehaviour : FightingSquadPreviewBehaviour
{
	private readonly IArena arena;

	public PvPPreviewBehaviour(IArena arena, MilitaryBaseCameraManager cameraManager) : base(cameraManager)
	{
		this.arena = arena;
	}

	public override bool IsPreviewLastScreenBeforeBattle
	{
		get { return false; }
	}

	public override bool IsInstantCompleteAvailable
	{
		get { return false; }
	}

	public override int InstantCompleteRequiredEnergy
	{
		get { return 0; }
	}

	public override void ShowNextScreen()
	{
		MenuScreensController.MilitaryBase.ShowOpponentArmyPreviewScreen(arena.ArenaOpponentsProvider, arena.FightingSquad.SquadRating, arena);
	}

	/// <summary>
	/// Does nothing, since IsInstantCompleteAvailable is always false in this mode.
	/// </summary>
	public override void InstantComplete()
	{
	}

	public override void ShowEditingScreen()
	{
		MenuScreensController.MilitaryBase.ShowPvPFightingSquadEditing(arena);
	}

	public override bool TryGetRecomendedRating(out int recomendedRating)
	{
		recomendedRating = 0;

		return false;
	}

	protected override void AddEventHandlers()
	{
		arena.CountdownTimer.ProcessCompleted += CountdownTimer_ProcessCompleted;
	}

	protected override void CheckExpiration()
	{
		if (!arena.CountdownTimer.IsInProgress)
		{
			ShowExpiredPopup();
		}
	}

	protected override string GetExpiredPopupMessage()
	{
		return Loc.GetTranslation("PopupMisc", "ArenaExpiredMessage");
	}

	protected override string GetExpiredPopupTitle()
	{
		return Loc.GetTranslation("PopupMisc", "ArenaExpiredTitle");
	}

	protected override void RemoveEventHandlers()
	{
		arena.CountdownTimer.ProcessCompleted -= CountdownTimer_ProcessCompleted;
	}

	private void CountdownTimer_ProcessCompleted(Runnable runnable)
	{
		ShowExpiredPopup();
	}
}
