/*
 * Draggable trooper card in squad editing that shows the soldier's avatar and rating, and passes
 * drop handling and strong presses to injected behaviours. A drag starts only if three things
 * hold: no strong press has been handled since the last press, the touch is this item's own, and,
 * with the angle restriction on, the drag points within 65 degrees of straight up. While dragging,
 * it plays a short scale animation. On release it re-enables input, lets the behaviour place the
 * view, refreshes the parent grid or table, and resets the scale. Clicks and strong presses are
 * ignored during a drag.
 */
using UnityEngine;
using System;
using System.Collections;

public class SquadTrooperView : UIDragDropItem
{
	private const float DRAG_ANGLE = 65f;

	[Tooltip("Label with trooper's power.")]
	[SerializeField]
	private UILabel ratingLabel;

	[Tooltip("Table with trooper's power.")]
	[SerializeField]
	private UILayout ratingTable;

	[Tooltip("Curve for scaling when view is pressed.")]
	[SerializeField]
	private AnimationCurve scaleCurve;

	[Tooltip("Time for scaling with curve.")]
	[SerializeField]
	private float scaleTime = 0.15f;

	[Tooltip("Card with trooper avatar picture.")]
	[SerializeField]
	private UITrooperCard trooperCard;

	[SerializeField]
	private UIEventButton button;

	private ISquadTrooperViewDragDropBehavior dragDropBehavior;
	private ITrooperViewStrongPressBehaviour strongPressBehaviour;
	/// <summary>
	/// Set by a strong press and cleared on the next press, which blocks a drag from the same
	/// touch.
	/// </summary>
	private bool strongPressExecuted;

	public event Action<ISoldier> Click;

	public IPlayerSoldier Soldier { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		button.Click += OnButtonClick;
		button.StrongPress += ButtonStrongPress;
	}

	public void SetDragDropBehavior(ISquadTrooperViewDragDropBehavior dragDropBehavior)
	{
		this.dragDropBehavior = dragDropBehavior;
	}

	public void SetStrongPressBehaviour(ITrooperViewStrongPressBehaviour strongPressBehaviour)
	{
		this.strongPressBehaviour = strongPressBehaviour;
	}

	public virtual void SetSoldier(IPlayerSoldier soldier)
	{
		Soldier = soldier;

		trooperCard.Show(soldier.Passport.Signature);
		UpdateView();
		ratingTable.Reposition();
	}

	public virtual void UpdateView()
	{
		ratingLabel.text = Soldier.Rating.ToString();
	}

	public void EnableAngleDragRestriction()
	{
		restriction = Restriction.Angle;
	}

	public void DisableDragRestriction()
	{
		restriction = Restriction.None;
	}

	/// <summary>
	/// Runs the full drop sequence onto the given parent, as if the view had been released there.
	/// </summary>
	public void Reparent(Transform parent)
	{
		OnDragDropRelease(parent.gameObject);
	}

	#region NGUI

	protected override void OnDragStart()
	{
		if (strongPressExecuted)
		{
			return;
		}

		if (!enabled || mTouch != UICamera.currentTouch)
		{
			return;
		}

		if (restriction == Restriction.Angle)
		{
			// Angle measured from straight up: a drag of (1, 1) is 45 degrees and starts, while
			// (1, 0) is 90 degrees and is ignored.
			Vector2 forward = new Vector2(0f, 1f);
			if (Vector2.Angle(forward, mTouch.totalDelta) > DRAG_ANGLE)
			{
				return;
			}
		}

		base.OnDragStart();
	}

	public override void StartDragging()
	{
		StartCoroutine(AnimateCoroutine());
		dragDropBehavior.StartDragging(gameObject);

		base.StartDragging();
	}

	#endregion

	protected override void OnDragDropRelease(GameObject surface)
	{
		if (mButton != null)
		{
			mButton.isEnabled = true;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = true;
		}
		else if (mCollider2D != null)
		{
			mCollider2D.enabled = true;
		}

		dragDropBehavior.DropRelease(this, surface);

		// Parent, grid and table are read again because the drop behaviour may have moved the
		// view.
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		if (mDragScrollView != null)
		{
			Invoke("EnableDragScrollView", 0.001f);
		}

		NGUITools.MarkParentAsChanged(gameObject);

		if (mTable != null)
		{
			mTable.repositionNow = true;
		}

		if (mGrid != null)
		{
			mGrid.repositionNow = true;
		}

		OnDragDropEnd();
	}

	protected override void OnDragDropEnd()
	{
		base.OnDragDropEnd();
		StopAllCoroutines();
		transform.localScale = Vector3.one;
	}

	protected override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);

		strongPressExecuted = false;
	}

	private IEnumerator AnimateCoroutine()
	{
		float t = 0f;

		while (t < scaleTime)
		{
			// t / scaleTime runs from 0 toward 1 over scaleTime seconds; OnDragDropEnd stops this
			// and restores unit scale.
			transform.localScale = Vector2.one * scaleCurve.Evaluate(t / scaleTime);

			yield return null;
			t += Time.deltaTime;
		}
	}

	private void OnButtonClick()
	{
		if (!mDragging)
		{
			if (Click != null)
			{
				Click(Soldier);
			}
		}
	}

	private void ButtonStrongPress()
	{
		if (mDragging)
		{
			return;
		}

		strongPressExecuted = true;

		strongPressBehaviour.HandleStrongPress();
	}
}
