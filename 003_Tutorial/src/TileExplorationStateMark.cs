/*
 * Marks a tile's state by recoloring tileMark's material and instantly toggling
 * tileStateTransition. Discovered is blue with the transition shown, explored is green with it
 * hidden, and next is yellow with the transition untouched. SetUnknown only shows the transition
 * and leaves the mark as it was.
 */
using UnityEngine;

public sealed class TileExplorationStateMark : MonoBehaviour
{
	[Tooltip("Object responsible for marking the tile according to its state.")]
	[SerializeField]
	private Renderer tileMark;

	[Tooltip("Object responsible for transition of a tile between states.")]
	[SerializeField]
	private UITransition tileStateTransition;

	private readonly Color discoveredMarkerColor = Color.blue;
	private readonly Color exploredMarkerColor = Color.green;
	private readonly Color nextTileMarkerColor = Color.yellow;

	public void SetDiscovered()
	{
		tileMark.gameObject.SetActive(true);
		tileMark.material.color = discoveredMarkerColor;
		
		tileStateTransition.Show(isInstant: true);
	}

	public void SetExplored()
	{
		tileMark.gameObject.SetActive(true);
		tileMark.material.color = exploredMarkerColor;

		tileStateTransition.Hide(isInstant: true);
	}

	public void SetUnknown()
	{
		tileStateTransition.Show(isInstant: true);
	}

	public void SetNext()
	{
		tileMark.gameObject.SetActive(true);
		tileMark.material.color = nextTileMarkerColor;
	}
}
