/*
 * Creates the drag-drop behaviours for the PvP squad editor: one per single soldier view and one
 * per preset view, each given the current arena id. Call SetArenaId before creating behaviours,
 * because the id is handed over when each behaviour is created.
 */
using UnityEngine;

public sealed class PvPDragDropBehaviorFactory
{
  private readonly UILayout allSoldiersGridLayout;
  private readonly FightingSquadEditingSlotView[] squadSlots;
  private readonly Transform singleSoldiersParent;
  private readonly PvPFightingSquadEditingView fightingSquadEditingView;
  private string arenaId;

  public PvPDragDropBehaviorFactory(UILayout allSoldiersGridLayout, FightingSquadEditingSlotView[] squadSlots,
    Transform singleSoldiersParent, PvPFightingSquadEditingView fightingSquadEditingView)
  {
    this.allSoldiersGridLayout = allSoldiersGridLayout;
    this.squadSlots = squadSlots;
    this.singleSoldiersParent = singleSoldiersParent;
    this.fightingSquadEditingView = fightingSquadEditingView;
  }
  
  public void SetArenaId(string arenaId)
  {
    this.arenaId = arenaId;
  }

  public ISquadTrooperViewDragDropBehavior CreateSingleSoldierBehavior(IPlayerSoldier soldier)
  {
    return new PvPSquadDragDropBehavior(allSoldiersGridLayout, soldier, fightingSquadEditingView, arenaId);
  }

  public ISquadTrooperViewDragDropBehavior CreatePresetSoldierBehavior(PvPSquadPresetView presetView)
  {
    // This factory is passed into the preset behaviour along with the slots and the single-soldier
    // parent.
    return new PvPPresetDragDropBehavior(squadSlots, singleSoldiersParent, presetView, this, fightingSquadEditingView, arenaId);
  }
}
