// Stand-in for NGUI: UITable, places its children by their own sizes in rows of a number of columns.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its (active, when hideInactive) children, in their sorted order, in rows of columns cells (0:
/// one row), going down (or up) from its origin: each column as wide as its widest child and each row as
/// tall as its tallest, with padding around every child; a child's size is the bounds of its widgets.
/// Then onReposition is called. It places them when it starts and on the frame after repositionNow is set,
/// or at once on Reposition.
/// </summary>
public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public int columns;

    public Direction direction = Direction.Down;

    public Sorting sorting = Sorting.None;

    public bool hideInactive = true;

    public Vector2 padding = Vector2.zero;

    public OnReposition onReposition;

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

    /// <summary>Places the children now, then calls onReposition.</summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int perRow = columns > 0 ? columns : Mathf.Max(children.Count, 1);
        int rowCount = children.Count == 0 ? 0 : (children.Count - 1) / perRow + 1;
        var bounds = new Bounds[children.Count];
        var widths = new float[perRow];
        var heights = new float[rowCount];
        for (int i = 0; i < children.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], !hideInactive);
            widths[i % perRow] = Mathf.Max(widths[i % perRow], bounds[i].size.x);
            heights[i / perRow] = Mathf.Max(heights[i / perRow], bounds[i].size.y);
        }
        float y = 0f;
        for (int row = 0; row < rowCount; ++row)
        {
            float x = 0f;
            for (int column = 0; column < perRow; ++column)
            {
                int i = row * perRow + column;
                if (i >= children.Count)
                {
                    break;
                }
                Bounds b = bounds[i];
                Transform child = children[i];
                float z = child.localPosition.z;
                float childY = direction == Direction.Down
                    ? y - b.max.y - padding.y
                    : y - b.min.y + padding.y;
                child.localPosition = new Vector3(x - b.min.x + padding.x, childY, z);
                x += widths[column] + padding.x * 2f;
            }
            float rowHeight = heights[row] + padding.y * 2f;
            y += direction == Direction.Down ? -rowHeight : rowHeight;
        }
        if (onReposition != null)
        {
            onReposition();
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
        Comparison<Transform> comparison = sorting == Sorting.Alphabetic ? UIGrid.SortByName
            : sorting == Sorting.Horizontal ? UIGrid.SortHorizontal
            : sorting == Sorting.Vertical ? (Comparison<Transform>)UIGrid.SortVertical : null;
        if (comparison != null)
        {
            children.Sort(comparison);
        }
        return children;
    }
}
