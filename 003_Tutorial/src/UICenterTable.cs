/*
 * Shifts an NGUI UITable's local position by its measured half size plus padding, after first
 * forcing the table to lay itself out. Reposition runs at Start, from the context menu, and, when
 * executeInUpdate is set, in LateUpdate.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public sealed class UICenterTable : UILayout
{
	[Tooltip("Table which is centered by the script.")]
	[SerializeField]
	private UITable table;
	[Tooltip("Value indicating whether the table should be centered along the x-axis.")]
	[SerializeField]
	private bool centerByX = true;
	[Tooltip("Value indicating whether the table should be centered along the y-axis.")]
	[SerializeField]
	private bool centerByY;
	[Tooltip("Value indicating whether the table's position should be recalculated in Update().")]
	[SerializeField]
	private bool executeInUpdate;
	[Tooltip("Amount of time to be passed for the table must give up centering in update.")]
	[SerializeField]
	private float timeToGiveUpCentering = -1f;
	
	private float timePassedSinceEnabled;
	private bool isTemporaryExecuteInUpdate;
	
	private void Awake()
	{
		if (table == null)
		{
			throw new MissingReferenceException("CenterTable component cannot work without reference to the UITable component.");
		}
	}
	
	private void Start()
	{
		Reposition();
	}
	
	private void OnEnable()
	{
		RestartTemporaryUpdate();
	}
	
	private void LateUpdate()
	{
		if (executeInUpdate)
		{
			if (isTemporaryExecuteInUpdate)
			{
				if (timePassedSinceEnabled < timeToGiveUpCentering)
				{
					timePassedSinceEnabled += Time.deltaTime;
				}
				else
				{
					timePassedSinceEnabled = 0f;
					Reposition();
				}
			}
			else
			{
				Reposition();
			}
		}
	}
	
	[ContextMenu("Reposition")]
	public override void Reposition()
	{
		// Lays the table out first so the bounds measured next describe its current children.
		RepositionTable();
		
		Bounds tableBounds = NGUIMath.CalculateRelativeWidgetBounds(table.transform);
		
		SetupTablePosition(tableBounds);
		
		OnRepositioned();
	}
	
	public override void Reposition(Action onRepositioned)
	{
		Reposition();
		onRepositioned();
	}
	
	private void RestartTemporaryUpdate()
	{
		// Whether timed mode applies is decided here, on each enable, not in LateUpdate.
		isTemporaryExecuteInUpdate = (timeToGiveUpCentering >= 0f);
		timePassedSinceEnabled = 0f;
	}
	
	private void SetupTablePosition(Bounds tableBounds)
	{
		Vector3 initialTableLocalPosition = table.transform.localPosition;
		float yCoordinate = GetY(initialTableLocalPosition, tableBounds);
		
		float xCoordinate = GetX(tableBounds);
		
		table.transform.localPosition = new Vector3(xCoordinate, yCoordinate, initialTableLocalPosition.z);
	}
	
	private float GetX(Bounds tableBounds)
	{
		// X is always overwritten: 0 when not centering, otherwise half the width plus padding to
		// the left, e.g. width 400 and padding.x 10 give -210.
		float xCoordinate = centerByX ? -tableBounds.extents.x - table.padding.x : 0f;
		return xCoordinate;
	}
	
	private float GetY(Vector3 tableLocalPosition, Bounds tableBounds)
	{
		float yCoordinate = tableLocalPosition.y;
		
		if (centerByY)
		{
			float heightExtents = tableBounds.extents.y;
			// The sign follows the growth direction: Direction.Down with extents 150 and padding.y
			// 5 gives 155, any other direction -155; without centerByY the current y is kept.
			int directionMultiplier = (table.direction == UITable.Direction.Down) ? 1 : -1;
			yCoordinate = (heightExtents + table.padding.y) * directionMultiplier;
		}
		
		return yCoordinate;
	}
	
	private void RepositionTable()
	{
		table.repositionNow = true;
		table.Reposition();
	}
}
