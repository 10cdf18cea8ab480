/*
 * Displays one saved arena squad preset as a pooled row of trooper views that can be dragged or
 * strong-pressed. Setup stores the factories and editing view, builds a trooper view with
 * drag-drop and strong-press behaviours for each preset soldier, sizes the grid, then repositions
 * the layout. After each reposition the collider is refreshed a frame later. Trooper clicks and
 * preset deletion are raised again as this view's events, and ClearnUpView unhooks click handlers
 * and can hand the trooper views back to the avatar factory.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class PvPSquadPresetView : MonoBehaviour
{
	[SerializeField]
	private UIEventButton deleteButton;

	[SerializeField]
	private Transform soldiersRoot;

	[SerializeField]
	private UILayout layout;

	[SerializeField]
	private UISingleLineGridsColumn singleLineGridsColumn;

	/// <summary>
	/// Trooper views that belong to this preset; Setup fills it and ClearnUpView empties it.
	/// </summary>
	private readonly List<SquadTrooperView> itemViews = new List<SquadTrooperView>();
	private FightingSquadTrooperViewFactory avatarFactory;
	private PvPDragDropBehaviorFactory dragDropBehaviorFactory;
	private PvPFightingSquadEditingView view;

	public event Action<PvPSquadPresetView> PresetDeleted;
	public event Action<ISoldier> TrooperClicked;

	public IList<SquadTrooperView> PresetTrooperViews
	{
		get { return itemViews; }
	}

	public PvPSquadPreset SquadPreset { get; private set; }

	private void Awake()
	{
		deleteButton.Click += DeleteButton_Click;
	}

	/// <summary>
	/// With false, it only unsubscribes and forgets the views; with true, it also returns them to
	/// the factory stored by Setup, so Setup must have run first.
	/// </summary>
	public void ClearnUpView(bool removeTrooperViews)
	{
		foreach (var itemView in itemViews)
		{
			itemView.Click -= TrooperView_Click;
			
			if (removeTrooperViews)
			{
				avatarFactory.ReturnView(itemView);
			}
		}

		itemViews.Clear();
	}

	public void Setup(PvPSquadPreset squadPreset,
		FightingSquadTrooperViewFactory avatarFactory,
		PvPDragDropBehaviorFactory dragDropBehaviorFactory,
		PvPFightingSquadEditingView view)
	{
		SquadPreset = squadPreset;
		this.avatarFactory = avatarFactory;
		this.dragDropBehaviorFactory = dragDropBehaviorFactory;
		this.view = view;

		CreateTroopersViews(squadPreset.PresetSoldiers);
		SetupGrid();
		RepositionLayout();
	}

	public void ReturnTrooperView(Transform returnedTrooperViewTransform)
	{
		// A trooper dropped back onto this preset is reattached under the soldiers root, flattened
		// to z 0 and reset to unit scale before the layout is rebuilt.
		returnedTrooperViewTransform.parent = soldiersRoot;
		var position = returnedTrooperViewTransform.localPosition;
		position.z = 0.0f;
		returnedTrooperViewTransform.localPosition = position;
		returnedTrooperViewTransform.localScale = Vector3.one;

		NGUITools.MarkParentAsChanged(returnedTrooperViewTransform.gameObject);

		RepositionLayout();
	}

	public void UpdateSoldiersRating()
	{
		foreach (var squadTrooperView in itemViews)
		{
			squadTrooperView.UpdateView();
		}
	}

	private void DeleteButton_Click()
	{
		// Deletion runs before PresetDeleted is raised.
		SquadPreset.Delete();
		OnPresetDeleted();
	}

	private void TrooperView_Click(ISoldier soldier)
	{
		OnTrooperClicked(soldier);
	}

	private void RepositionLayout()
	{
		layout.Reposition(OnRepositioned);
	}

	private void OnRepositioned()
	{
		StartCoroutine(UpdateColliderCoroutine());
	}

	private IEnumerator UpdateColliderCoroutine()
	{
		// Waits one frame so the collider is recalculated after the layout has moved the widgets.
		yield return null;
		NGUITools.UpdateWidgetCollider(gameObject);
	}

	private void SetupGrid()
	{
		var squadTrooperViewsCount = itemViews.Count;
		// Ceiling of half the count, so the troopers fill at most two rows: 5 views give 2 + 1 =
		// 3, and 4 give 2 + 0 = 2.
		var maxRowLength = (squadTrooperViewsCount / 2) + (squadTrooperViewsCount % 2);
		singleLineGridsColumn.SetMaxRowLength(maxRowLength);
	}

	private void CreateTroopersViews(IList<PlayerSoldier> presetSoldiers)
	{
		foreach (var soldier in presetSoldiers)
		{
			var soldierView = GetTrooperView(soldier);
			// Each trooper gets its own drag-drop behaviour bound to this preset view.
			var behavior = dragDropBehaviorFactory.CreatePresetSoldierBehavior(this);
			soldierView.SetDragDropBehavior(behavior);
			soldierView.SetStrongPressBehaviour(new TrooperViewStrongPressBehaviour(soldierView, behavior, view, soldiersRoot));
			soldierView.EnableAngleDragRestriction();
			itemViews.Add(soldierView);
		}
	}

	private SquadTrooperView GetTrooperView(IPlayerSoldier soldier)
	{
		var trooperView = avatarFactory.GetView(soldier);
		trooperView.SetSoldier(soldier);
		trooperView.transform.parent = soldiersRoot;
		trooperView.transform.localScale = Vector3.one;
		trooperView.transform.localPosition = Vector3.zero;
		trooperView.Click += TrooperView_Click;

		return trooperView;
	}

	private void OnPresetDeleted()
	{
		var handler = PresetDeleted;

		if (handler != null)
		{
			handler(this);
		}
	}

	private void OnTrooperClicked(ISoldier soldier)
	{
		var handler = TrooperClicked;

		if (handler != null)
		{
			handler(soldier);
		}
	}
}
