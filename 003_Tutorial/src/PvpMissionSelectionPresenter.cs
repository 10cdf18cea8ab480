/*
 * Presents the open PvP arenas through the list view and handles its button events. Arena and
 * buy-pass clicks share one handler. It checks the level and whether the army has enough soldiers
 * of allowed rarities. EnterArena then charges for a pass after confirmation when needed, and
 * ProceedToArena moves the camera and opens squad editing or preview. After a payment, a one-shot
 * subscription to resource updates presents the list again. Reset removes the view subscriptions.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;

public class PvpMissionSelectionPresenter
{
	private readonly PvPProgress pvpProgress;
	private readonly PvpArenaListView view;

	private readonly PlayerResources resources;
	private readonly IPriceCollector priceCollector;
	private readonly IArmy army;

	public PvpMissionSelectionPresenter(PvPProgress pvpProgress, PvpArenaListView view)
	{
		this.pvpProgress = pvpProgress;
		this.view = view;

		resources = GameContext.Game.Player.Resources;
		priceCollector = GameContext.Game.Player;
		army = GameContext.Game.Player.Army;

		view.ArenaButtonClick += View_ArenaButtonClick;
		// Buying a pass uses the same handler as entering; EnterArena decides whether payment is
		// needed.
		view.BuyPassButtonClick += View_ArenaButtonClick;
		view.RewardsButtonClick += View_RewardsButtonClick;
		view.RanksButtonClick += View_RanksButtonClick;
	}

	public void Present()
	{
		view.Setup(pvpProgress.OpenArenas);
		view.Layout();
	}

	public void Reset()
	{
		view.ArenaButtonClick -= View_ArenaButtonClick;
		view.BuyPassButtonClick -= View_ArenaButtonClick;
		view.RewardsButtonClick -= View_RewardsButtonClick;
		view.RanksButtonClick -= View_RanksButtonClick;
	}

	private void EnterArena(IArena arena)
	{
		// Already entered: no payment. Free arena: entered directly. Paid arena: a confirmation if
		// the price is affordable, otherwise the cannot-cover dialog.
		if (!arena.IsEntered)
		{
			if (!arena.ArenaEnterPrice.IsZero)
			{
				if (priceCollector.CanCoverPrice(arena.ArenaEnterPrice))
				{
					const string title = "BuyArenaPassConfirmTitle";
					const string message = "BuyArenaPassConfirmMessage";

					var locTitle = Loc.GetTranslation("PvPScreen", title);
					var locMessage = Loc.GetTranslation("PvPScreen", message);

					PopupManager.ShowPriceConfirmationDialog(locTitle, locMessage, arena.ArenaEnterPrice,
						() =>
						{
							arena.EnterArena();

							// Subscribed before PayPrice so a resource update from the payment is
							// not missed. The handler unsubscribes itself, so it runs once per
							// purchase.
							resources.Updated += Resources_Updated;
							priceCollector.PayPrice(arena.ArenaEnterPrice);

							ProceedToArena(arena);
						});
				}
				else
				{
					PopupManager.ShowCannotCoverPriceDialog(arena.ArenaEnterPrice, null);
				}
			}
			else
			{
				arena.EnterArena();
				ProceedToArena(arena);
			}
		}
		else
		{
			ProceedToArena(arena);
		}
	}

	private void ProceedToArena(IArena arena)
	{
		var navigationOptions = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
		Singleton<MilitaryBaseCameraManager>.Instance.Forward(
			MilitaryBaseCameraAnchorId.FightingSquadPreview, 
			navigationOptions);

		// An empty squad, or one holding soldiers on cooldown, goes to editing before battle.
		if (arena.FightingSquad.IsEmpty || arena.FightingSquad.HasCooldownedSoldiers)
		{
			MenuScreensController.MilitaryBase.ShowPvPFightingSquadEditing(arena);
		}
		else
		{
			MenuScreensController.MilitaryBase.ShowPvPBattleSquadPreview(arena);
		}
	}

	private bool IsPlayerHaveAllowedTroopers(PvPFightingSquad fightingSquad)
	{
		var allowedRarities = fightingSquad.AllowedRarities;

		var allowedSoldiers = army.GetSoldiers().Where(soldier => allowedRarities.Contains(soldier.Passport.Rarity));

		// Needs at least as many allowed-rarity soldiers as the squad's maximum capacity. For
		// example, capacity 5 with 4 eligible soldiers fails. The PvE check needs only one.
		return allowedSoldiers.Count() >= fightingSquad.MaxCapacity;
	}

	private void Resources_Updated()
	{
		resources.Updated -= Resources_Updated;
		Present();
	}

	private void View_ArenaButtonClick(IArena arena)
	{
		if (arena.MinLevelAcquired)
		{
			if (IsPlayerHaveAllowedTroopers(arena.FightingSquad))
			{
				EnterArena(arena);
			}
			else
			{
				var title = Loc.GetFormatedTranslation("PvPScreen", "HaveNoAllowedTroopersPopupTitle");
				var locKey = string.Format("HaveNoAllowedTroopersIn_{0}", arena.ArenaConfigurationId);
				var message = Loc.GetFormatedTranslation("PvPScreen", locKey);
				PopupManager.ShowActionConfirmationDialog(title, message, (Action)null);
			}
		}
		else
		{
			var locMessage = Loc.GetFormatedTranslation("PvPScreen", "RankTooLowHint", arena.MinLevelRequired + 1);
			Singleton<UIHintController>.Instance.ShowHint(locMessage, Constants.Colors.WHITE);
		}
	}

	private void View_RewardsButtonClick(IArena arena)
	{
		MenuScreensController.MilitaryBase.ShowArenaRewardsScreen(arena);
	}

	private void View_RanksButtonClick(IArena arena)
	{
		PopupManager.ShowArenaLeaderboard(arena.LeaderboardProvider);
	}
}
