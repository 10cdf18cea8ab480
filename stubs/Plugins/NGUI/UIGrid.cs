// Stand-in for NGUI: UIGrid, places its children in cells of a fixed size, row by row or column by column.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its (active, when hideInactive) children, in their sorted order, in cells of cellWidth by
/// cellHeight: along a row (or a column, for a vertical arrangement) of maxPerLine cells (0: one line),
/// then the next, from the corner named by pivot. It places them when it starts and on the frame after
/// repositionNow is set, or at once on Reposition.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    public Sorting sorting = Sorting.None;

    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    public int maxPerLine;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    public bool hideInactive = true;

    private bool mReposition;

    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    public static int SortByName(Transform a, Transform b)
    {
        return string.CompareOrdinal(a.name, b.name);
    }

    public static int SortHorizontal(Transform a, Transform b)
    {
        return a.localPosition.x.CompareTo(b.localPosition.x);
    }

    public static int SortVertical(Transform a, Transform b)
    {
        return b.localPosition.y.CompareTo(a.localPosition.y);
    }

    /// <summary>Places the children now.</summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int perLine = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        int lines = children.Count == 0 ? 0 : (children.Count - 1) / perLine + 1;
        int cells = Mathf.Min(children.Count, perLine);
        int columns = arrangement == Arrangement.Horizontal ? cells : lines;
        int rows = arrangement == Arrangement.Horizontal ? lines : cells;
        Vector2 po = UIWidget.GetPivotOffset(pivot);
        float shiftX = -po.x * Mathf.Max(columns - 1, 0) * cellWidth;
        float shiftY = (1f - po.y) * Mathf.Max(rows - 1, 0) * cellHeight;
        for (int i = 0; i < children.Count; ++i)
        {
            int along = i % perLine;
            int line = i / perLine;
            int column = arrangement == Arrangement.Horizontal ? along : line;
            int row = arrangement == Arrangement.Horizontal ? line : along;
            Transform child = children[i];
            float z = child.localPosition.z;
            child.localPosition = new Vector3(column * cellWidth + shiftX, -row * cellHeight + shiftY, z);
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
    }

    private List<Transform> GetChildList()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        Comparison<Transform> comparison = sorting == Sorting.Alphabetic ? SortByName
            : sorting == Sorting.Horizontal ? SortHorizontal
            : sorting == Sorting.Vertical ? (Comparison<Transform>)SortVertical : null;
        if (comparison != null)
        {
            children.Sort(comparison);
        }
        return children;
    }
}
