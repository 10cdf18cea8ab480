/*
 * Presenter for editing a PvP squad, reading the squad and allowed rarities from an arena.
 * SetArena must be called before the view is set up. SetupView gives the soldiers, squad, presets
 * and factories to the PvP view and subscribes to each soldier's PvP cooldown so that the reserve
 * layout is repositioned when one finishes. HideView removes those subscriptions, and acceptance
 * opens the battle squad preview for the arena.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public class PvPFightingSquadEditingPresenter : FightingSquadEditingPresenter
{
  private readonly PvPSquadPresetViewFactory presetViewFactory;
  private readonly PvPFightingSquadEditingView pvpView;
  private readonly List<Rarity> allowedRarities = new List<Rarity>();
  private IArena arena;
  /// <summary>
  /// A deferred query: each loop over it reads AllSoldiers and their cooldowns again.
  /// </summary>
  private IEnumerable<PvPCooldown> soldierPvPCooldowns;

  public PvPFightingSquadEditingPresenter(IArmy army, PvPFightingSquadEditingView view,
    FightingSquadTrooperViewFactory trooperViewFactory, PvPSquadPresetViewFactory presetViewFactory)
    : base(army, view, trooperViewFactory)
  {
    this.presetViewFactory = presetViewFactory;
    pvpView = view;
  }

  protected override IPlayerFightingSquad FightingSquad
  {
    get
    {
      // Depends on SetArena having been called.
      return arena.FightingSquad;
    }
  }

  protected override IEnumerable<IPlayerSoldier> AllSoldiers
  {
    get
    {
      IEnumerable<IPlayerSoldier> soldiers = base.AllSoldiers;
      // Keeps only soldiers whose rarity is in the arena's allowed list.
      return soldiers.Where(soldier => allowedRarities.Contains(soldier.Passport.Rarity));
    }
  }

  public void SetArena(IArena arena)
  {
    this.arena = arena;
    // Cleared before refilling so that switching arenas replaces the previous rarities.
    allowedRarities.Clear();
    allowedRarities.AddRange(arena.FightingSquad.AllowedRarities);
  }

  public override void HideView()
  {
    base.HideView();
    RemoveSoldiersEventHandlers();
  }

  protected override void SetupView(IPlayerFightingSquad squad, bool needToResetFightingSquad = false)
  {
    var presetsManager = arena.FightingSquad.PresetsManager;
    pvpView.Setup(AllSoldiers, FightingSquad, presetsManager, presetViewFactory, trooperViewFactory);
    soldierPvPCooldowns = AllSoldiers.Select(item => item.PvPCooldown);
    AddSoldiersEventHandlers();
  }

  protected override void View_EditAccepted()
  {
    base.View_EditAccepted();
    // After the base acceptance, the battle squad preview opens for the same arena.
    MenuScreensController.MilitaryBase.ShowPvPBattleSquadPreview(arena);
  }

  private void AddSoldiersEventHandlers()
  {
    foreach (var cooldown in soldierPvPCooldowns)
    {
      cooldown.CooldownFinished += PvPCooldown_CooldownFinished;
    }
  }

  private void RemoveSoldiersEventHandlers()
  {
    foreach (var cooldown in soldierPvPCooldowns)
    {
      cooldown.CooldownFinished -= PvPCooldown_CooldownFinished;
    }
  }

  private void PvPCooldown_CooldownFinished()
  {
    // A finished cooldown triggers a reposition of the reserve soldiers' layout.
    pvpView.RepositionReserveSoldiersLayout();
  }
}
