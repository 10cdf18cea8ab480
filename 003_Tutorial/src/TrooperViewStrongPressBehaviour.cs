/*
 * Moves a trooper on a strong press instead of a drag, using the same drag-drop behaviour a real
 * drag uses. A trooper already inside a squad slot is dropped onto the reserve root. Otherwise it
 * goes to the first slot that is empty, unlocked and active in the hierarchy. If no slot
 * qualifies, a no-free-slots hint is shown.
 */
using UnityEngine;

public class TrooperViewStrongPressBehaviour : ITrooperViewStrongPressBehaviour
{
	private readonly SquadTrooperView trooperView;
	private readonly ISquadTrooperViewDragDropBehavior dragDropBehaviour;
	private readonly FightingSquadEditingView squadEditingView;
	private readonly Transform reserveSoldiersRoot;

	public TrooperViewStrongPressBehaviour(SquadTrooperView trooperView,
		ISquadTrooperViewDragDropBehavior dragDropBehaviour,
		FightingSquadEditingView squadEditingView,
		Transform reserveSoldiersRoot)
	{
		this.trooperView = trooperView;
		this.dragDropBehaviour = dragDropBehaviour;
		this.squadEditingView = squadEditingView;
		this.reserveSoldiersRoot = reserveSoldiersRoot;
	}

	public void HandleStrongPress()
	{
		// The drag is started first, as in a real drag, before either drop below.
		dragDropBehaviour.StartDragging(trooperView.gameObject);

		var squadSlotViews = squadEditingView.GetFightingSquadEditingSlotViews();
		var trooperParentSquadSlotView = NGUITools.FindInParents<FightingSquadEditingSlotView>(trooperView.gameObject);
		
		if (trooperParentSquadSlotView != null)
		{
			dragDropBehaviour.DropRelease(trooperView, reserveSoldiersRoot.gameObject);
		}
		else
		{
			foreach (var squadEditingSlotView in squadSlotViews)
			{
				bool viewIsFree = 
					squadEditingSlotView.IsEmpty &&
					!squadEditingSlotView.IsLocked &&
					squadEditingSlotView.gameObject.activeInHierarchy;
				
				if (viewIsFree)
				{
					dragDropBehaviour.DropRelease(trooperView, squadEditingSlotView.gameObject);
					return;
				}
			}
			
			Singleton<UIHintController>.Instance.ShowHint(
				Loc.GetTranslation(
					"BattleSquadEdititngScreen",
					"NoFreeSlots"),
				Constants.Colors.WHITE);
		}
	}
}
