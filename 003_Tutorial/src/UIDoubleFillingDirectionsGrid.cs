/*
 * Lays out the name-sorted children of this transform on a grid. The first
 * horizontalFillingColumnsCount columns fill row by row across rowsCount rows, and remaining items
 * then fill column by column to the right. Each pass caches the children and computes one grid
 * pivot offset from the column and row counts. It then adds each item's cell offset and a
 * horizontal cell-alignment offset, and sets or tweens the position. The settings pick one of
 * three modes: a single column, unlimited rows of horizontalFillingColumnsCount width
 * (IsSingleLineGridsColumn), or the block-plus-columns grid. Width, Height and GetItems read the
 * cached children, so they need a prior Reposition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class UIDoubleFillingDirectionsGrid : UILayout {

	private enum GridPivotX {

		Left,
		Center,
		Right
	}

	private enum GridPivotY {

		Top,
		Center,
		Bottom
	}

    /// <summary>
    /// Declaration order matters: IsSingleLineGridsColumn treats any value after Left as a non-left
    /// alignment.
    /// </summary>
    public enum HorizontalFillingColumnsCellAlignmentX {

        Left,
		Center,
		Right
	}

	#region Inspector Fields

	[Tooltip("Value indicating where gridPivotX of the grid is situated by X-axis.")]
	[SerializeField]
	private GridPivotX gridPivotX;

    [Tooltip("Value indicating where gridPivotX of the grid is situated by Y-axis.")]
    [SerializeField]
	private GridPivotY gridPivotY = GridPivotY.Center;

	[Tooltip("Value indicating how cells of the horizontally alligned cells are alligned.")]
	[SerializeField]
	private HorizontalFillingColumnsCellAlignmentX horizontalFillingCellAlignment;

	[Tooltip("Number of first columns of the grid, which are to be filled horizontally form left to right.")]
	[SerializeField]
	private int horizontalFillingColumnsCount;

	/// <summary>
	/// Zero or less removes the row limit. A horizontalFillingColumnsCount at or below zero then
	/// gives a single column, while a Center or Right alignment gives unlimited rows of that width.
	/// </summary>
	[Tooltip("Number of rows the grid should have.")]
	[SerializeField]
	private int rowsCount = 1;

	[Tooltip("Width of the grid cell.")]
	[SerializeField]
	private float cellWidth;

	[Tooltip("Height of the grid cell.")]
	[SerializeField]
	private float cellHeight;

	[Tooltip("Value indicating whether the disabled items should be laid out.")]
	[SerializeField]
	private bool isLayoutInactive;

	[Tooltip("Value indicating whether the items should be repositioned with animation.")]
	[SerializeField]
	private bool isRepositionAnimated;

	[Tooltip("Duration of repositioning animation.")]
	[SerializeField]
	private float animatedRepositionTime = 0.15f;

	#endregion Inspector Fields

	#region Fields

	private IList<Transform> children;

	/// <summary>
	/// Counts running tweens; each finished tween dequeues one entry, whichever child ended.
	/// </summary>
	private Queue<Transform> animatedQueue = new Queue<Transform>();

	#endregion Fields

	#region Properties

	/// <summary>
	/// The setters only store the value; items move on the next Reposition.
	/// </summary>
	public int RowsCount {
		get {
			return rowsCount;
		}

		set {
			rowsCount = value;
		}
	}

	public int HorizontalFillingColumnsCount {
		get {
			return horizontalFillingColumnsCount;
		}

		set {
			horizontalFillingColumnsCount = value;
		}
	}

	/// <summary>
	/// Both sizes use the children cached by the last reposition and round up to whole units.
	/// Example: 5 columns of width 30.5 give 153.
	/// </summary>
	public int Width {
		get {
			return Mathf.CeilToInt(GetColumnsCount(children.Count) * cellWidth);
		}
	}

	public int Height {
		get {
			return Mathf.CeilToInt(GetActualRowsCount(children.Count) * cellHeight);
		}
	}

	private bool IsSingleColumn {
		get {
			return rowsCount <= 0 && horizontalFillingColumnsCount <= 0;
		}
	}

	/// <summary>
	/// A single row gets no cell-alignment offset.
	/// </summary>
	private bool IsSingleRow {
		get {
			return rowsCount == 1;
		}
	}

	/// <summary>
	/// Requires no row limit and a Center or Right alignment.
	/// </summary>
	private bool IsSingleLineGridsColumn {
		get {
			return rowsCount <= 0 && horizontalFillingCellAlignment > HorizontalFillingColumnsCellAlignmentX.Left;
		}
	}

	#endregion Properties

	#region Events

	public event Action AnimatedReposotionFinished;

	#endregion Events

	#region Public methods

	/// <summary>
	/// When animated, a delayed Invoke raises Repositioned after animatedRepositionTime; otherwise
	/// it is raised at once.
	/// </summary>
	[ContextMenu("Reposition")]
	public override void Reposition() {
        ExecuteReposition();

		if (isRepositionAnimated) {
			Invoke("OnRepositioned", animatedRepositionTime);
		} else {
            OnRepositioned();
		}
	}

	/// <summary>
	/// The callback runs right after Reposition returns, before any tweens end.
	/// </summary>
	public override void Reposition(Action onRepositioned) {
        Reposition();
		onRepositioned();
	}

	public override IList<UILayoutItem> GetItems() {
		List<UILayoutItem> items = new List<UILayoutItem>();

		foreach (Transform child in children) {
			UILayoutItem item = child.GetComponent<UILayoutItem>();

			if (item) {
				items.Add(item);
			}
		}

		return items;
	}

	#endregion Public methods

	#region Methods

    /// <summary>
    /// The pivot offset is computed once per pass from the item count, and each child keeps its z
    /// coordinate.
    /// </summary>
    private void ExecuteReposition() {
        children = GetChildren();
        Vector3 gridPivotOffset = GetGridPivotOffset(children.Count);

        for (int i = 0; i < children.Count; i++) {
            Transform child = children[i];
            Vector2 childPosition = GetItemPosition(i, children.Count);
            Vector3 offset = gridPivotOffset + new Vector3(childPosition.x, childPosition.y, child.localPosition.z);

            SetItemPosition(child, offset);
        }
    }

	/// <summary>
	/// An item still queued from an earlier tween is not queued twice, keeping one entry per
	/// animating child.
	/// </summary>
	private void SetItemPosition(Transform item, Vector3 itemPosition) {
		if (isRepositionAnimated) {
			if (!animatedQueue.Contains(item)) {
				animatedQueue.Enqueue(item);
			}

            TweenPosition.Begin(item.gameObject, animatedRepositionTime, itemPosition)
				.SetOnFinished(HandleAnimatedRepositionFinished);
		} else {
			item.localPosition = itemPosition;
		}
	}

	private void HandleAnimatedRepositionFinished() {
		animatedQueue.Dequeue();

		if (animatedQueue.Count == 0) {
			OnAnimatedReposotionFinished();
		}
	}

	/// <summary>
	/// Sorting by name fixes each child's index and so its cell. Filtering on activeSelf keeps
	/// children that are hidden only by an inactive parent.
	/// </summary>
	private IList<Transform> GetChildren() {
        Transform[] children = transform.GetFirstGenerationChildren();
       
        Array.Sort(children, GetItemsSortingComparison());

        if (isLayoutInactive) {
            return children;
        }

        List<Transform> activeTransforms = new List<Transform>(children.Length);

        for (int i = 0; i < children.Length; i++) {
            Transform child = children[i];

            if (child.gameObject.activeSelf) {
                activeTransforms.Add(child);
            }
        }

        return activeTransforms;
    }

	/// <summary>
	/// Counts up to horizontalFillingColumnsCount get one column per item. Larger counts give 1
	/// column in single-column mode, or horizontalFillingColumnsCount columns in unlimited-rows
	/// mode. Otherwise they give the block width plus enough columns of rowsCount items for the
	/// rest. Example with 2 rows, block 3 and 10 items: the block holds 6, 4 remain, and ceil(4/2)
	/// = 2, so 5 columns.
	/// </summary>
	private int GetColumnsCount(int itemsCount) {
		if (itemsCount > horizontalFillingColumnsCount) {
			if (IsSingleColumn) {
				return 1;
			}

			if (IsSingleLineGridsColumn) {
				// itemsCount already exceeds horizontalFillingColumnsCount here, so this yields
				// that count.
				return itemsCount < horizontalFillingColumnsCount ? itemsCount : horizontalFillingColumnsCount;
			}

			int horizontalAlignmentItemsCount = GetHorizontalAlignmentItemsCount();
			int itemsCountAfterHorizontalFillingColumns = Mathf.Clamp(itemsCount - horizontalAlignmentItemsCount, 0, itemsCount);

			int verticalFillingPartColumnsCount = itemsCountAfterHorizontalFillingColumns / rowsCount +
				(itemsCountAfterHorizontalFillingColumns % rowsCount == 0 ? 0 : 1);

			return horizontalFillingColumnsCount + verticalFillingPartColumnsCount;
		}

		return itemsCount;
	}

	/// <summary>
	/// Unlimited-rows mode gives ceil(items / width) rows; the other modes cap rows at rowsCount.
	/// Example with 10 items, block 3 and 2 rows: ceil(10/3) = 4, capped to 2.
	/// </summary>
	private int GetActualRowsCount(int itemsCount) {
		if (IsSingleColumn) {
			return itemsCount;
		}

		if (IsSingleLineGridsColumn) {
			return itemsCount / horizontalFillingColumnsCount +
				(itemsCount % horizontalFillingColumnsCount == 0 ? 0 : 1);
		}

		if (horizontalFillingColumnsCount <= 0) {
			return Mathf.Min(itemsCount, rowsCount);
		}

		return Mathf.Min(itemsCount / horizontalFillingColumnsCount +
			(itemsCount % horizontalFillingColumnsCount == 0 ? 0 : 1), rowsCount);
	}

	/// <summary>
	/// Ordinal, case-insensitive name order compares digits as characters, so Item10 comes before
	/// Item2.
	/// </summary>
	private static Comparison<Transform> GetItemsSortingComparison() {
		return (child1, child2) => {
			return string.Compare(child1.name, child2.name, StringComparison.OrdinalIgnoreCase);
		};
	}

	/// <summary>
	/// Rows go downward through negative y and columns go rightward; the alignment offset shifts
	/// only x.
	/// </summary>
	private Vector2 GetItemPosition(int itemIndex, int totalItemsCount) {
		int row = GetItemRow(itemIndex, totalItemsCount);
		int column = GetItemColumn(itemIndex, totalItemsCount);
		float columntOffsetX = GetColumnOffsetX(column);
		float rowOffsetY = GetRowOffsetY(row);
		Vector2 cellAlignmentOffset = GetCellAlignmentOffset(row, totalItemsCount);

		return cellAlignmentOffset + new Vector2(columntOffsetX, rowOffsetY);
	}

	/// <summary>
	/// Example with 2 rows, block 3 and 10 items: items 0 to 5 fill the block three per row, then
	/// item 6 goes to row 0 and item 7 to row 1.
	/// </summary>
	private int GetItemRow(int itemIndex, int totalItemsCount) {
		if (IsSingleColumn) {
			return itemIndex;
		}

		if (IsSingleLineGridsColumn) {
			return itemIndex / horizontalFillingColumnsCount;
		}

		int horizontalAlignmentItemsCount = GetHorizontalAlignmentItemsCount();
		bool isHorizontalFillingElement = itemIndex < horizontalAlignmentItemsCount;

		// When there is no horizontal block, every item fills column by column, top to
		// bottom.
		if (horizontalAlignmentItemsCount <= 0) {
			return itemIndex % rowsCount;
		}

		if (isHorizontalFillingElement) {
			return itemIndex / horizontalFillingColumnsCount;
		}

		return (itemIndex - horizontalAlignmentItemsCount) % rowsCount;
	}

	/// <summary>
	/// In the same example, items 6 and 7 take column 3 and items 8 and 9 take column 4.
	/// </summary>
	private int GetItemColumn(int itemIndex, int totalItemsCount) {
		if (IsSingleColumn) {
			return 0;
		}

		if (IsSingleLineGridsColumn) {
			return itemIndex % horizontalFillingColumnsCount;
		}

		int horizontalAlignmentItemsCount = GetHorizontalAlignmentItemsCount();
		bool isHorizontalFillingElement = itemIndex < horizontalAlignmentItemsCount;

		if (horizontalAlignmentItemsCount <= 0) {
			return itemIndex / rowsCount;
		}

		if (isHorizontalFillingElement) {
			return itemIndex % horizontalFillingColumnsCount;
		}

		return horizontalFillingColumnsCount + (itemIndex - horizontalAlignmentItemsCount) / rowsCount;
	}

	/// <summary>
	/// The capacity of the row-by-row block; zero or less sends every item to column-by-column
	/// filling.
	/// </summary>
	private int GetHorizontalAlignmentItemsCount() {
		return rowsCount * horizontalFillingColumnsCount;
	}

	private float GetColumnOffsetX(int columnIndex) {
		return columnIndex * cellWidth;
	}

	private float GetRowOffsetY(int rowIndex) {
		return -(rowIndex * cellHeight);
	}

	/// <summary>
	/// Copying the delegate first keeps the null check and the call on the same instance.
	/// </summary>
	private void OnAnimatedReposotionFinished() {
		Action handler = AnimatedReposotionFinished;

		if (handler != null) {
			handler();
		}
	}

	#endregion Methods

	#region Column pivot section

	private Vector3 GetGridPivotOffset(int itemsCount) {
		int actualColumnsCount = GetColumnsCount(itemsCount);

		float gridPivotOffsetX = GetGridPivotOffsetX(actualColumnsCount);
		float gridPivotOffsetY = GetGridPivotOffsetY(itemsCount);

		return new Vector3(gridPivotOffsetX, gridPivotOffsetY, 0);
	}

	/// <summary>
	/// Values address cell centres. Left, Center and Right put the grid's left edge, middle or
	/// right edge at the origin. Example: 3 columns of width 40 give first-column centres at 20,
	/// -40 and -100.
	/// </summary>
	private float GetGridPivotOffsetX(int columnsCount) {
		switch (gridPivotX) {
			case GridPivotX.Left:
				return cellWidth / 2f;

			case GridPivotX.Center:
				return -(cellWidth * (columnsCount - 1)) / 2f;

			case GridPivotX.Right:
				return -(cellWidth * columnsCount) + cellWidth / 2f;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Top puts the first row's top edge on the origin, Center centres all rows, and Bottom puts
	/// the bottom edge there. Example: 4 rows of height 20 start at -10, 30 and 70.
	/// </summary>
	private float GetGridPivotOffsetY(int itemsCount) {
		int actualRowsCount = GetActualRowsCount(itemsCount);

		switch (gridPivotY) {
			case GridPivotY.Center:
				return (actualRowsCount - 1) * cellHeight / 2f;

			case GridPivotY.Top:
				return -cellHeight / 2f;

			case GridPivotY.Bottom:
				return cellHeight * actualRowsCount - cellHeight / 2f;

			default:
				return 0;
		}
	}

	#endregion Column gridPivotX section

    #region Cell alignment section

	/// <summary>
	/// Row lengths come from GetRowLength, as if items filled row by row across the full column
	/// count. Example in unlimited-rows mode with width 4, 10 items and Center: the last row holds
	/// 2, so it shifts (4 - 2) × cellWidth / 2, one cell, right. Right alignment would shift it two
	/// cells.
	/// </summary>
	private Vector2 GetCellAlignmentOffset(int row, int totalItemsCount) {
	
		if (IsSingleColumn || IsSingleRow) {
			return new Vector2(0, 0);
		}

		int columnsCount = GetColumnsCount(totalItemsCount);
		int rowLength = GetRowLength(row, columnsCount, totalItemsCount);
		float cellAlignmentOffsetX = GetCellAlignmentOffsetX(rowLength, columnsCount);

		return new Vector2(cellAlignmentOffsetX, 0);
	}

	/// <summary>
	/// Only the last of ceil(total / maxRowLength) rows can be short. Its length is the remainder,
	/// or a full row when the total divides evenly.
	/// </summary>
	private int GetRowLength(int row, int maxRowLength, int totalItemsCount) {
		int rowsCount = totalItemsCount / maxRowLength + (totalItemsCount % maxRowLength == 0 ? 0 : 1);

		if (row == rowsCount - 1) {
			return totalItemsCount % maxRowLength == 0 ? maxRowLength : totalItemsCount % maxRowLength;
		}

		return maxRowLength;
	}

	private float GetCellAlignmentOffsetX(int rowLength, int maxRowLength) {
		switch (horizontalFillingCellAlignment) {
			case HorizontalFillingColumnsCellAlignmentX.Left:
				return GetLeftAlignmentOffset();

			case HorizontalFillingColumnsCellAlignmentX.Center:
				return GetCenterAlignmentOffset(rowLength, maxRowLength);

			case HorizontalFillingColumnsCellAlignmentX.Right:
				return GetRightPivotAlignmentOffset(rowLength, maxRowLength);
			default:
				return 0;
		}
	}

	private float GetLeftAlignmentOffset() {
		return 0;
	}

	/// <summary>
	/// Half the missing cells' width, so the short row's middle lines up with a full row's middle.
	/// </summary>
	private float GetCenterAlignmentOffset(int rowLength, int maxRowLength) {
        int nonExistingItemsCount = maxRowLength - rowLength;

		return nonExistingItemsCount * cellWidth / 2f;
	}

	/// <summary>
	/// The full missing width, so the short row's last cell lines up with a full row's last cell.
	/// </summary>
	private float GetRightPivotAlignmentOffset(int rowLength, int maxRowLength) {
		return (maxRowLength - rowLength) * cellWidth;
	}

	#endregion Cell alignment section
}
