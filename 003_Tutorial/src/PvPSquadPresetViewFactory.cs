/*
 * Hands out squad preset views from an object pool and takes them back. Each view taken is placed
 * under the shared parent and reset to unit scale and zero position. It is then set up with the
 * same trooper factory, drag-drop factory and editing view as every other view.
 */
using UnityEngine;

public class PvPSquadPresetViewFactory
{
	private readonly ObjectPool<PvPSquadPresetView> squadPresetPool;
	private readonly FightingSquadTrooperViewFactory trooperViewFactory;
	private readonly Transform parent;
	private readonly PvPDragDropBehaviorFactory dragDropBehaviorFactory;
	private readonly PvPFightingSquadEditingView view;

	public PvPSquadPresetViewFactory(PvPSquadPresetView presetViewPrefab,
		Transform poolRoot,
		Transform parent,
		FightingSquadTrooperViewFactory trooperViewFactory,
		PvPDragDropBehaviorFactory dragDropBehaviorFactory,
		PvPFightingSquadEditingView view)
	{
		squadPresetPool = new ObjectPool<PvPSquadPresetView>(presetViewPrefab, poolRoot);
		this.trooperViewFactory = trooperViewFactory;
		this.parent = parent;
		this.dragDropBehaviorFactory = dragDropBehaviorFactory;
		this.view = view;
	}

	public PvPSquadPresetView GetSquadPresetView(PvPSquadPreset preset)
	{
		var presetView = squadPresetPool.GetObject(parent);
		presetView.transform.localScale = Vector3.one;
		presetView.transform.localPosition = Vector3.zero;
		presetView.Setup(preset, trooperViewFactory, dragDropBehaviorFactory, view);

		return presetView;
	}

	/// <summary>
	/// The trooper views inside the preset are not touched here.
	/// </summary>
	public void ReturnView(PvPSquadPresetView presetView)
	{
		squadPresetPool.PutObject(presetView);
	}
}
