/// <summary>
/// Drives the squad preview view: it shows a given squad's fighters and rating and passes button
/// presses to the active preview behaviour, which decides where navigation goes. The view's button
/// events are bound once in the constructor. Soldier-selection and army-update handlers are bound
/// in ShowView and removed in HideView, so ShowView must run before any button is pressed. When the
/// army changes, the same camera, slot and view setup runs again against the stored squad.
/// </summary>
public sealed class FightingSquadPreviewPresenter
{
	private readonly PlayerFightersSlotsController fightersDisposition;
	private readonly FightingSquadPreviewView view;
	private readonly FightingSquadPreviewCameraPivot fightingSquadPreviewCameraPivot;
	private readonly IArmy army;

	private IPlayerFightingSquad squad;
    private FightingSquadPreviewBehaviour fightingSquadPreviewBehaviour;

	public FightingSquadPreviewPresenter(FightingSquadPreviewView view, PlayerFightersSlotsController fightersDisposition, FightingSquadPreviewCameraPivot fightingSquadPreviewCameraPivot, IArmy army)
	{
		this.fightersDisposition = fightersDisposition;
		this.view = view;
		this.fightingSquadPreviewCameraPivot = fightingSquadPreviewCameraPivot;
		this.army = army;

		view.NextButtonClick += ViewNextButtonClick;
		view.BackButtonClick += View_BackButtonClick;
		view.EditSquadButtonClick += View_EditSquadButtonClick;
		view.InstantButtonClick += View_InstantButtonClick;
	}

	private Player Player
	{
		get { return GameContext.Game.Player; }
	}

	private PvEProgress PvEProgress
	{
		get
		{
			return Player.PvEProgress;
		}
	}

	public void ShowView(IPlayerFightingSquad squad, FightingSquadPreviewBehaviour fightingSquadPreviewBehaviour)
	{
		this.fightingSquadPreviewBehaviour = fightingSquadPreviewBehaviour;
		this.squad = squad;
		// Camera pivot, slots and view are all refreshed from this one squad, and Army_Updated
		// repeats these same steps when the army changes.
		this.fightingSquadPreviewCameraPivot.SetFightersCount(squad.SoldiersCount);
		this.fightersDisposition.SetFightingSquad(squad);
		this.fightersDisposition.ShowSoldiers();
        // Activating may show the behaviour's expired popup at once if the mode has already
        // expired.
        fightingSquadPreviewBehaviour.Activate();
		SetupSquadForSquadFighters(squad);
		this.view.Setup(squad.SquadRating, fightingSquadPreviewBehaviour);
		AddEventHandlers();
	}

	public void HideView()
	{
        // Null until the first ShowView, so a HideView before any show only removes handlers.
        if (fightingSquadPreviewBehaviour != null)
        {
            fightingSquadPreviewBehaviour.Deactivate();
        }
		RemoveEventHandlers();
	}

	public void ProcessBack()
	{
		fightingSquadPreviewBehaviour.ShowPrevScreen();
	}

	private void AddEventHandlers()
	{
		fightersDisposition.SoldierSelected += FightersDisposition_SoldierSelected;
		army.Updated += Army_Updated;
	}

	private void RemoveEventHandlers()
	{
		fightersDisposition.SoldierSelected -= FightersDisposition_SoldierSelected;
		army.Updated -= Army_Updated;
	}

	private void SetupSquadForSquadFighters(IPlayerFightingSquad squad)
	{
		foreach (PlayerSoldier fighter in squad.GetFighters())
		{
			fighter.UpdateSynergySkillsState(squad);
		}
	}

	private void ShowSquadEmptyHint()
	{
		var hint = HintLocUtils.GetEmptySquadHint();
		
		Singleton<UIHintController>.Instance.ShowHint(hint, Constants.Colors.WHITE);
	}

	private void Army_Updated()
	{
		this.fightingSquadPreviewCameraPivot.SetFightersCount(this.squad.SoldiersCount);
		this.fightersDisposition.SetFightingSquad(this.squad);
		this.fightersDisposition.ShowSoldiers();
		this.view.Setup(this.squad.SquadRating, this.fightingSquadPreviewBehaviour);
	}

	private void View_EditSquadButtonClick()
	{
		fightingSquadPreviewBehaviour.ShowEditingScreen();
	}

	private void View_BackButtonClick()
	{
		fightingSquadPreviewBehaviour.ShowPrevScreen();
	}

	private void View_InstantButtonClick()
	{
		// The energy cost is read from PvE progress; with too little energy the buy-energy popup
		// opens instead.
		if (Player.Energy.Amount >= PvEProgress.GetEnergyRequiredCurrentMissionCompletion())
		{
			fightingSquadPreviewBehaviour.InstantComplete();
		}
		else
		{
			PopupManager.ShowBuyEnergyPopup();
		}
	}

	private void ViewNextButtonClick()
	{
		// An empty squad cannot move on; a hint is shown instead.
		if (squad.IsEmpty)
		{
			ShowSquadEmptyHint();
		}
		else
		{
			fightingSquadPreviewBehaviour.ShowNextScreen();
		}
	}
	
	private void FightersDisposition_SoldierSelected(SoldierDispositionInfo slot)
	{
		// Opens the detail screen for the tapped soldier, passing along the slots, army and squad.
		var fightersPreview = new PlayerFightersPreview(slot.SoldierPassport, fightersDisposition, army, squad);
		MenuScreensController.MilitaryBase.ShowPlayerSoldier(fightersPreview);
	}
}
