/*
 * Adapts an NGUI UITable to the UILayout contract. Reposition repositions the table at once and
 * hooks a one-shot callback into table.onReposition. GetItems returns the table's direct children
 * that carry a UILayoutItem, in the table's sort order. With executeInUpdate set, the component
 * repositions the table every LateUpdate. When timeToGiveUpRepositioning is zero or more, this
 * per-frame work is limited to that many seconds after each enable or Reposition call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes table to rearrange its content in LateUpdate.
/// </summary>
public sealed class UITableUpdating : UILayout
{
    [Tooltip("Value indicating whether the table must be repositioned in update.")]
    [SerializeField]
    private bool executeInUpdate = false;

    [Tooltip("Table to update.")]
    [SerializeField]
    private UITable table;

    [Tooltip("Amount of time to be passed for the table must give up repositioning in update.")]
    [SerializeField]
    private float timeToGiveUpRepositioning = -1f;

    private float timePassedSinceEnabled = 0;
    private bool isTemporaryExecuteInUpdate;

    private Action onRepositioned;

    private void OnEnable()
    {
        RestartTemporaryUpdate();
    }

    private void Start()
    {
        // Disables the component when executeInUpdate is off, so LateUpdate stops running;
        // OnEnable still resets the timer if the component is enabled again.
        this.enabled = executeInUpdate;
    }

    private void LateUpdate()
    {
        if (executeInUpdate)
        {
            if (isTemporaryExecuteInUpdate)
            {
                // Example: with timeToGiveUpRepositioning 0.5 the table repositions each frame
                // until about half a second of frame time has added up, then stops. A negative
                // value repositions without limit.
                if (timePassedSinceEnabled < timeToGiveUpRepositioning)
                {
                    timePassedSinceEnabled += Time.deltaTime;
                    table.Reposition();
                }
            }
            else
            {
                table.Reposition();
            }
        }
    }
        
    public override void Reposition()
    {
        RestartTemporaryUpdate();
        table.onReposition = GetOnRepositionedCallback();
        table.Reposition();
    }

    public override void Reposition(Action onRepositioned)
    {
        RestartTemporaryUpdate();
        this.onRepositioned = onRepositioned;
        // The callback is stored before delegating, so InvokeOnRepositionedCallback can run it
        // once the table finishes.
        Reposition();
    }

    public override IList<UILayoutItem> GetItems()
    {
        var children = GetChildren();

        var items = new List<UILayoutItem>(children.Count);
        foreach (var child in children)
        {
            var uiLayoutItem = child.GetComponent<UILayoutItem>();
            if (uiLayoutItem == true)
            {
                items.Add(uiLayoutItem);
            }
        }

        return items;
    }

    private UITable.OnReposition GetOnRepositionedCallback()
    {
        // Casting the method group to Action lets it combine with the second method into one
        // multicast delegate, so the table calls OnRepositioned first and then
        // InvokeOnRepositionedCallback.
        Action repositionCallback = (Action)OnRepositioned + InvokeOnRepositionedCallback;
        return new UITable.OnReposition(repositionCallback);
    }

    private IList<Transform> GetChildren()
    {
        var children = table.transform.GetFirstGenerationChildren();
        Array.Sort(children, GetSortingComparison());

        if (!table.hideInactive)
        {
            return children;
        }
        else
        {
            var activeChildren = new List<Transform>(children.Length);
            for (var i = 0; i < children.Length; i++)
            {
                var child = children[i];
                if (child.gameObject.activeSelf)
                {
                    activeChildren.Add(child);
                }
            }

            return activeChildren;
        }
    }

    private Comparison<Transform> GetSortingComparison()
    {
        switch (table.sorting)
        {
            case UITable.Sorting.Alphabetic:
                return UIGrid.SortByName;

            case UITable.Sorting.Horizontal:
                return UIGrid.SortHorizontal;

            case UITable.Sorting.Vertical:
                return UIGrid.SortVertical;
        }

        // Any sorting mode not listed gets a comparison that treats all children as equal.
        return (t0, t1) => { return 0; };
    }

    private void RestartTemporaryUpdate()
    {
        isTemporaryExecuteInUpdate = timeToGiveUpRepositioning >= 0;
        timePassedSinceEnabled = 0;
    }

    private void InvokeOnRepositionedCallback()
    {
        if (onRepositioned != null)
        {
            var callback = onRepositioned;
            // The field is cleared before invoking, so each stored callback runs at most once.
            onRepositioned = null;
            callback();
        }

        table.onReposition = null;
    }
}
