/*
 * Lays out children as a column of single-line grids: children sorted by name are cut into rows of
 * maxRowLength cells, each row is aligned left, center or right on a cellWidth raster, and rows
 * stack downward cellHeight apart. The whole block is then shifted vertically by the pivot. With
 * maxRowLength of zero or less all laid-out children form one row. The list built during
 * Reposition is kept for ColumnsCount and GetItems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class UISingleLineGridsColumn : UILayout
{
	public enum GridsAlignment
	{
		Left = 1,
		Center,
		Right
	}
	
	private enum GridsColumnPivot
	{
		Top = 1,
		Center,
		Bottom
	}
	
	[Tooltip("Maximal number of cells in each grid.")]
	[SerializeField]
	private int maxRowLength;
	[Tooltip("Width of the grid cell.")]
	[SerializeField]
	private float cellWidth;
	[Tooltip("Height of the grid cell.")]
	[SerializeField]
	private float cellHeight;
	[Tooltip("Value indicating where the pivot of column is situated.")]
	[SerializeField]
	private GridsColumnPivot pivot = GridsColumnPivot.Top;
	[Tooltip("Value defining the anchor point of each grid in column.")]
	[SerializeField]
	private GridsAlignment alignment = GridsAlignment.Center;
	[Tooltip("Value indicating whether the disabled items should be laid out.")]
	[SerializeField]
	private bool isLayoutInactive;
	
	/// <summary>
	/// Filled only by ExecuteReposition, so GetItems and ColumnsCount reflect the latest Reposition
	/// and need one to have run.
	/// </summary>
	private IList<Transform> children;
	
	public float Width
	{
		// E.g. maxRowLength 3 and cellWidth 100 give 300, however many cells the rows actually
		// hold.
		get { return ColumnsCount * CellWidth; }
	}
	
	public int ColumnsCount
	{
		get
		{
			if (maxRowLength > 0)
			{
				return maxRowLength;
			}
			
			return children.Count;
		}
	}
	
	public float CellWidth
	{
		get { return cellWidth; }
	}
	
	public float CellHeight
	{
		get { return cellHeight; }
	}
	
	[ContextMenu("Reposition")]
	public override void Reposition()
	{
		ExecuteReposition();
		OnRepositioned();
	}
	
	public override void Reposition(Action onRepositioned)
	{
		Reposition();
		onRepositioned();
	}
	
	public void SetMaxRowLength(int length)
	{
		maxRowLength = length;
	}
	
	public void SetAlignment(GridsAlignment alignment)
	{
		this.alignment = alignment;
	}

	public override IList<UILayoutItem> GetItems()
	{
		var layoutItems = new List<UILayoutItem>();
		
		foreach (var item in children)
		{
			var layoutItem = item.GetComponent<UILayoutItem>();
			
			if (layoutItem)
			{
				layoutItems.Add(layoutItem);
			}
		}
		
		return layoutItems;
	}
	
	private void ExecuteReposition()
	{
		children = GetChildren();
		
		int rowsCount = GetRowsCount(children.Count);
		float pivotOffsetY = GetGridPivotOffsetY(rowsCount);
		
		Vector3 gridPivotOffset = new Vector3(0f, pivotOffsetY, 0f);
		
		for (int cellIndex = 0; cellIndex < children.Count; ++cellIndex)
		{
			Transform item = children[cellIndex];
			Vector2 itemPosition = GetItemPosition(cellIndex, rowsCount, children.Count);
			
			item.localPosition = gridPivotOffset + new Vector3(itemPosition.x, itemPosition.y, item.localPosition.z);
		}
	}
	
	private IList<Transform> GetChildren()
	{
		Transform[] firstGenerationChildren = transform.GetFirstGenerationChildren();
		// Ordinal name order, so a child named Item10 comes before Item2.
		Array.Sort(firstGenerationChildren, GetItemsSortingComparison());
		
		// Unless isLayoutInactive is set, children whose own activeSelf is false are dropped and
		// get no position.
		if (isLayoutInactive)
		{
			return firstGenerationChildren;
		}
		
		var activeChildren = new List<Transform>(firstGenerationChildren.Length);
		
		for (int i = 0; i < firstGenerationChildren.Length; ++i)
		{
			Transform child = firstGenerationChildren[i];
			
			if (child.gameObject.activeSelf)
			{
				activeChildren.Add(child);
			}
		}
		
		return activeChildren;
	}
	
	private static Comparison<Transform> GetItemsSortingComparison()
	{
		return delegate(Transform child1, Transform child2)
		{
			return string.Compare(child1.name, child2.name, StringComparison.Ordinal);
		};
	}
	
	private int GetRowsCount(int cellsCount)
	{
		if (maxRowLength <= 0)
		{
			return 1;
		}
		
		// Ceiling division: 7 cells with maxRowLength 3 give 2 + 1 = 3 rows.
		return cellsCount / maxRowLength + (cellsCount % maxRowLength == 0 ? 0 : 1);
	}
	
	private Vector2 GetItemPosition(int cellIndex, int rowsCount, int cellsCount)
	{
		float x = GetOffsetX(cellIndex, rowsCount, cellsCount);
		// A single row stays at y 0 before the pivot offset is added.
		float y = rowsCount == 1 ? 0f : GetOffsetY(cellIndex);
		
		return new Vector2(x, y);
	}
	
	private float GetOffsetX(int cellIndex, int rowsCount, int cellsCount)
	{
		int activeRowLength = GetRowLength(cellIndex, rowsCount, cellsCount);
		
		float alignmentOffsetX = GetAlignmentOffsetX(activeRowLength);
		int columnIndex = maxRowLength <= 0 ? cellIndex : cellIndex % maxRowLength;
		
		return alignmentOffsetX + cellWidth * columnIndex;
	}
	
	private float GetOffsetY(int cellIndex)
	{
		int rowIndex = maxRowLength <= 0 ? 0 : cellIndex / maxRowLength;
		return -cellHeight * rowIndex;
	}
	
	private int GetRowLength(int cellIndex, int rowsCount, int cellsCount)
	{
		if (maxRowLength <= 0)
		{
			return cellsCount;
		}
		
		int rowIndex = cellIndex / maxRowLength;
		
		if (rowIndex == rowsCount - 1)
		{
			// Only the last row can be short: 7 cells in rows of 3 leave 7 % 3 = 1; an exact
			// multiple keeps the full length.
			return cellsCount % maxRowLength > 0 ? cellsCount % maxRowLength : maxRowLength;
		}
		
		return maxRowLength;
	}
	
	private float GetGridPivotOffsetY(int rowsCount)
	{
		switch (pivot)
		{
			case GridsColumnPivot.Top:
				// Puts the first row's center half a cell below the origin: cellHeight 100 and 3
				// rows place rows at -50, -150, -250.
				return -cellHeight / 2f;
			case GridsColumnPivot.Center:
				// For 3 rows of 100 this gives 100, placing rows at 100, 0, -100 around the
				// origin.
				return (cellHeight * (rowsCount - 1)) / 2f;
			case GridsColumnPivot.Bottom:
				// For 3 rows of 100 this gives 250, placing rows at 250, 150, 50 so the last row's
				// lower edge meets the origin.
				return (cellHeight * rowsCount) - (cellHeight / 2f);
			default:
				return 0f;
		}
	}
	
	private float GetAlignmentOffsetX(int rowLength)
	{
		switch (alignment)
		{
			case GridsAlignment.Left:
				return GetLeftAlignmentOffset();
			case GridsAlignment.Center:
				return GetCenterAlignmentOffset(rowLength);
			case GridsAlignment.Right:
				return GetRightAlignmentOffset(rowLength);
			default:
				return 0f;
		}
	}
	
	private float GetLeftAlignmentOffset()
	{
		int halfMaxRowLength = maxRowLength / 2;
		float spaceBonusBasedOnOddity = maxRowLength % 2 == 0 ? cellWidth / 2f : 0f;
		
		// Starts each row where a full centered row would start: 3 cells of 100 give -100, 4 cells
		// give 50 - 200 = -150.
		return spaceBonusBasedOnOddity - halfMaxRowLength * cellWidth;
	}
	
	private float GetCenterAlignmentOffset(int rowLength)
	{
		float halfCellWidth = cellWidth / 2f;
		float halfRowLength = rowLength / 2f;
		
		// Centers the row on its own length: rowLength 3 with cellWidth 100 gives 50 - 150 = -100,
		// so cells sit at -100, 0, 100.
		return halfCellWidth - halfRowLength * cellWidth;
	}
	
	private float GetRightAlignmentOffset(int rowLength)
	{
		float spaceBonusBaseOnOddity = maxRowLength % 2 == 0 ? cellWidth / 2f : 0f;
		int freeCellsInRow = maxRowLength / 2 - (maxRowLength - rowLength);
		
		// Ends each row where a full row ends: maxRowLength 3 and rowLength 1 give freeCellsInRow
		// 1 - 2 = -1 and offset 100, the rightmost full-row slot.
		return spaceBonusBaseOnOddity - freeCellsInRow * cellWidth;
	}
}
