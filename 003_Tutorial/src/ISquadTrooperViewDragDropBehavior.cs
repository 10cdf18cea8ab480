/*
 * Handles the drag start and drop of a SquadTrooperView onto a target GameObject.
 */
using UnityEngine;

public interface ISquadTrooperViewDragDropBehavior {
	void StartDragging(GameObject draggedObject);
	void DropRelease(SquadTrooperView droppedView, GameObject target);
}
