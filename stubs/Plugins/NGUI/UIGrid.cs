// Stand-in for NGUI: UIGrid, places its children in cells of a fixed size, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its active children, in their order, in cells of cellWidth by cellHeight from its top left:
/// along a row (or a column, for a vertical arrangement) of maxPerLine cells (0: one line), then the next.
/// It places them when it starts and on the frame after repositionNow is set, or at once on Reposition.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    public int maxPerLine;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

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
        for (int i = 0; i < children.Count; ++i)
        {
            int along = i % perLine;
            int line = i / perLine;
            int column = arrangement == Arrangement.Horizontal ? along : line;
            int row = arrangement == Arrangement.Horizontal ? line : along;
            Transform child = children[i];
            float z = child.localPosition.z;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, z);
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
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        return children;
    }
}
