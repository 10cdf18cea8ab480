/*
 * Lays out the name-sorted children of this transform as a grid. Once the item count passes the
 * single-row limit, the grid splits: a first block of columns fills row by row, and any further
 * items fill column by column to its right. ExecuteReposition computes one pivot offset for the
 * whole grid and adds it to each item's cell offset. It then either sets localPosition directly or
 * starts a TweenPosition per child. All row and column counts derive from GetColumnsCount, which
 * GetActualRowsCount, GetHorizontalFillingBlockColumnsCount and the pivot methods build on.
 * GetItems reads the children list cached by a reposition, so a Reposition must come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAdjustableDoubleFillingDirectionsGrid : UILayout {

	/// <summary>
	/// Read by GetPivotOffsetY to place the whole grid vertically against the local origin.
	/// </summary>
	private enum CellAlignment {

		Top,
		Center,
		Bottom
	}

	private enum GridPivot {

		Left,
		Center,
		Right
	}

    #region Inspector Fields

	[Tooltip("Value indicating where the pivot of the grid is situated.")]
	[SerializeField]
	private GridPivot pivot;

    /// <summary>
    /// Zero makes every item fill column by column, or gives a single column when maxRowsCount is
    /// zero too.
    /// </summary>
    [Tooltip("Number of first columns of the grid, which are to be filled horizontally form left to right.")]
	[SerializeField]
	private int horizontalFillingColumnsCount;

    /// <summary>
    /// Zero lifts the row limit, so items fill rows of horizontalFillingColumnsCount items each.
    /// </summary>
    [Tooltip("Number of rows the grid should have.")]
	[SerializeField]
	private int maxRowsCount = 1;

    /// <summary>
    /// GetColumnsCount gives counts up to this value one column per item; larger counts go through
    /// its splitting rules.
    /// </summary>
    [Tooltip("Number of items for one row without splitting it for two rows.")]
	[SerializeField]
	private int maxItemsForSingleRow = 5;

	[Tooltip("Width of the grid cell.")]
	[SerializeField]
	private float cellWidth;

	[SerializeField]
	private CellAlignment cellAlignment = CellAlignment.Center;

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
	private float animatedRepositionTime = 0.1f;

	#endregion Inspector Fields

	#region Fields

	/// <summary>
	/// Set by ExecuteReposition and null until then; GetItems reads it.
	/// </summary>
	private IList<Transform> children;

	/// <summary>
	/// Serves only as a counter of running tweens. Every finished tween dequeues one entry,
	/// whichever child it was, and an empty queue raises AnimatedReposotionFinished.
	/// </summary>
	private Queue<Transform> animatedQueue = new Queue<Transform>();

	#endregion Fields

	#region Events

	public event Action AnimatedReposotionFinished;

	#endregion Events

	#region Public methods

	/// <summary>
	/// Repositioned fires at once when positions are set directly. When tweened, Invoke schedules
	/// it after animatedRepositionTime, the same length as each tween.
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
	/// The callback runs as soon as Reposition returns, so with animation on it comes before the
	/// tweens end and before the delayed Repositioned event.
	/// </summary>
	public override void Reposition(Action onRepositioned) {
		Reposition();
		onRepositioned();
	}

	/// <summary>
	/// Returns only children carrying a UILayoutItem, in the sorted order of the last reposition.
	/// </summary>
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
	/// The pivot offset depends only on the item count, so it is computed once per pass; each child
	/// keeps its own z.
	/// </summary>
	private void ExecuteReposition() {
		children = GetChildren();

		int childrenCount = children.Count;
		Vector3 pivotOffset = GetPivotOffset(childrenCount);

		for (int i = 0; i < children.Count; i++) {
			Transform child = children[i];
			Vector2 itemOffset = GetItemOffset(i, childrenCount);
			Vector3 childPosition = new Vector3(itemOffset.x, itemOffset.y, child.localPosition.z) + pivotOffset;

			if (isRepositionAnimated) {
				// A child still queued from an earlier, unfinished pass is not added again,
				// keeping one entry per animating child.
				if (!animatedQueue.Contains(child)) {
					animatedQueue.Enqueue(child);
				}

				TweenPosition.Begin(child.gameObject, animatedRepositionTime, childPosition)
					.SetOnFinished(HandleAnimatedRepositionFinished);
			} else {
				child.localPosition = childPosition;
			}
		}
	}

	private void HandleAnimatedRepositionFinished() {
		animatedQueue.Dequeue();

		if (animatedQueue.Count == 0) {
			OnAnimatedReposotionFinished();
		}
	}

	/// <summary>
	/// Sorting before filtering fixes each child's index, and so its cell, by name. Inactive
	/// children are dropped unless isLayoutInactive is set. The check uses activeSelf, so a child
	/// hidden only by an inactive parent still counts.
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
	/// Larger counts first try two even rows of ceil(n/2) columns, used when that fits within
	/// horizontalFillingColumnsCount. Otherwise the block keeps its width and leftover items stack
	/// maxRowsCount per column to its right. With maxRowsCount zero, only the block width, at least
	/// 1, is returned. Example with limit 5, block 2, 3 rows and 10 items: ceil(5) &gt; 2, leftover
	/// is 10 - 6 = 4, and ceil(4/3) = 2, giving 4 columns.
	/// </summary>
	private int GetColumnsCount(int itemsCount) {
		if (itemsCount > maxItemsForSingleRow) {
			int centerAlignmentColumnsCount = Mathf.CeilToInt(itemsCount / 2f);

			if (centerAlignmentColumnsCount > horizontalFillingColumnsCount) {
				if (maxRowsCount == 0) {
					return Mathf.Max(horizontalFillingColumnsCount, 1);
				}
				// Clamped at zero so that a block holding more than the item count adds no extra
				// columns.
				int itemsCountAfterHorizontalFillingColumns = Mathf.Clamp(itemsCount - maxRowsCount * horizontalFillingColumnsCount,
					0, itemsCount);
				int verticalFillingPartRowsCount = itemsCountAfterHorizontalFillingColumns / maxRowsCount +
					(itemsCountAfterHorizontalFillingColumns % maxRowsCount == 0 ? 0 : 1);

				return horizontalFillingColumnsCount + verticalFillingPartRowsCount;
			}

			return centerAlignmentColumnsCount;
		}

		return itemsCount;
	}

	/// <summary>
	/// Returns the block width when GetColumnsCount took its split branch; otherwise it returns the
	/// full column count, so the whole grid fills row by row. Example with limit 5, block 4 and 7
	/// items: ceil(3.5) = 4 is not above 4, so all 4 columns fill row by row.
	/// </summary>
	private int GetHorizontalFillingBlockColumnsCount(int itemsCount) {
		if (itemsCount > maxItemsForSingleRow && Mathf.CeilToInt(itemsCount / 2f) > horizontalFillingColumnsCount) {
			return horizontalFillingColumnsCount;
		}

		return GetColumnsCount(itemsCount);
	}

	/// <summary>
	/// Rows are ceil(items / columns), capped at maxRowsCount. Zero items give zero columns, which
	/// returns early before dividing. With both counts zero, every item gets its own row. Example:
	/// 10 items in 4 columns give 3 rows, and a cap of 3 leaves 3.
	/// </summary>
	private int GetActualRowsCount(int itemsCount) {
		int columnsCount = GetColumnsCount(itemsCount);

		if (columnsCount == 0) {
			return 0;
		}

		int actualRowsCount = itemsCount / columnsCount + (itemsCount % columnsCount == 0 ? 0 : 1);

		if (maxRowsCount == 0) {
			if (horizontalFillingColumnsCount == 0) {
				return itemsCount;
			}

			return actualRowsCount;
		}

		return Mathf.Min(actualRowsCount, maxRowsCount);
	}

	/// <summary>
	/// Ordinal, case-insensitive name order compares digits as characters, so Item10 sorts before
	/// Item2.
	/// </summary>
	private static Comparison<Transform> GetItemsSortingComparison() {
		return (child1, child2) => {
			return string.Compare(child1.name, child2.name, StringComparison.OrdinalIgnoreCase);
		};
	}

	/// <summary>
	/// Columns grow rightward and rows downward. The half-cell shift applies to rows after the
	/// first when the count is odd and below the block capacity. Example with 3 rows, block 4,
	/// limit 5 and 7 items: the rows hold 4 and 3, and the second row moves cellWidth/2 right to
	/// sit centred under the first.
	/// </summary>
	private Vector2 GetItemOffset(int itemIndex, int itemsCount) {
		int row = GetItemRow(itemIndex, itemsCount);
		int column = GetItemColumn(itemIndex, itemsCount);
		float offsetX = GetColumntOffsetX(column);
		float offsetY = GetRowOffsetY(row);
        float alignmentOffsetX = 0;

        if (itemsCount < maxRowsCount * horizontalFillingColumnsCount && row > 0 && itemsCount % 2 == 1) {
            alignmentOffsetX = cellWidth / 2;
        }

        return new Vector2(offsetX + alignmentOffsetX, offsetY);
	}

	/// <summary>
	/// With maxRowsCount zero, rows hold horizontalFillingColumnsCount items, or one item each when
	/// that is zero too. With no block, items fill maxRowsCount rows column by column. Example with
	/// block 2, 3 rows, limit 5 and 10 items: the block holds 3 × 2 = 6 items, then item 6 lands in
	/// row 0 and item 9 returns to row 0.
	/// </summary>
	private int GetItemRow(int itemIndex, int itemsCount) {
		if (maxRowsCount == 0) {
			if (horizontalFillingColumnsCount == 0) {
				return itemIndex;
			}

			return itemIndex / horizontalFillingColumnsCount;
		}

		if (horizontalFillingColumnsCount == 0) {
			return itemIndex % maxRowsCount;
		}

		// The horizontal block spans actual rows times its own columns, so items past it go column
		// by column into the vertical part.
		int horizontalColumnsFillingItemsCount = GetActualRowsCount(itemsCount) * GetHorizontalFillingBlockColumnsCount(itemsCount);
		bool isHorizontalFillingElement = itemIndex < horizontalColumnsFillingItemsCount;

        if (isHorizontalFillingElement) {
			return itemIndex / GetHorizontalFillingBlockColumnsCount(itemsCount);
		}

		return (itemIndex - horizontalColumnsFillingItemsCount) % maxRowsCount;
	}

	/// <summary>
	/// Vertical-part columns start after horizontalFillingColumnsCount. In the example above, items
	/// 6 to 8 go to column 2 and item 9 to column 3.
	/// </summary>
	private int GetItemColumn(int itemIndex, int itemsCount) {
		if (maxRowsCount == 0) {
			if (horizontalFillingColumnsCount == 0) {
				return 0;
			}

			return itemIndex % horizontalFillingColumnsCount;
		}

		if (horizontalFillingColumnsCount == 0) {
			return itemIndex / maxRowsCount;
		}

		int horizontalColumnsFillingItemsCount = GetActualRowsCount(itemsCount) * GetHorizontalFillingBlockColumnsCount(itemsCount);
		bool isHorizontalFillingElement = itemIndex < horizontalColumnsFillingItemsCount;

		if (isHorizontalFillingElement) {
			return itemIndex % GetHorizontalFillingBlockColumnsCount(itemsCount);
		}

		return horizontalFillingColumnsCount + (itemIndex - horizontalColumnsFillingItemsCount) / maxRowsCount;
	}

	private float GetColumntOffsetX(int columnIndex) {
		return columnIndex * cellWidth;
	}

	/// <summary>
	/// Negative so that later rows sit below earlier ones in local space.
	/// </summary>
	private float GetRowOffsetY(int rowIndex) {
		return -(rowIndex * cellHeight);
	}

	/// <summary>
	/// Copying the delegate first keeps the null check and the call on the same instance, even if a
	/// handler unsubscribes in between.
	/// </summary>
	private void OnAnimatedReposotionFinished() {
		Action handler = AnimatedReposotionFinished;

		if (handler != null) {
			handler();
		}
	}

	#endregion Methods

	#region Pivot section

	private Vector3 GetPivotOffset(int itemsCount) {
		int actualColumnsCount = GetColumnsCount(itemsCount);

		float pivotOffsetX = GetPivotOffsetX(actualColumnsCount);
		float pivotOffsetY = GetPivotOffsetY(itemsCount);

		return new Vector3(pivotOffsetX, pivotOffsetY, 0);
	}

	/// <summary>
	/// Offsets address cell centres. Left, Center and Right put the grid's left edge, middle or
	/// right edge at the origin. Example: 4 columns of width 100 give first-column centres at 50,
	/// -150 and -350.
	/// </summary>
	private float GetPivotOffsetX(int columnsCount) {
		switch (pivot) {
			case GridPivot.Left:
				return cellWidth / 2f;

			case GridPivot.Center:
				return -(cellWidth * (columnsCount - 1)) / 2f;

			case GridPivot.Right:
				return -(cellWidth * columnsCount) + cellWidth / 2f;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Top leaves the first row's centre on the origin, Center centres all rows, and Bottom puts
	/// the bottom edge on the origin. Example: 3 rows of height 50 with Bottom run from 125 down to
	/// 25.
	/// </summary>
	private float GetPivotOffsetY(int itemsCount) {
		int actualRowsCount = GetActualRowsCount(itemsCount);

		switch (cellAlignment) {
			case CellAlignment.Center:
				return (actualRowsCount - 1) * cellHeight / 2f;

			case CellAlignment.Top:
				return 0;

			case CellAlignment.Bottom:
				return cellHeight * actualRowsCount - cellHeight / 2f;

			default:
				return 0;
		}
	}

	#endregion Pivot section
}
