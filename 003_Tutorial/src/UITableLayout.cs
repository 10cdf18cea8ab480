/*
 * Wraps an NGUI UITable as a UILayout: Reposition hooks the table's onReposition delegate so this
 * layout's notification and then a one-shot callback run, and asks the table to lay out. GetItems
 * lists UILayoutItem components ordered by the table's sorting setting and filtered by its
 * hideInactive flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class UITableLayout : UILayout
{
	[Tooltip("NGUI table which do actual layout logics.")]
	[SerializeField]
	private UITable table;
	
	private Action onRepositioned;
	
	[ContextMenu("Reposition")]
	public override void Reposition()
	{
		table.onReposition = GetOnRepositionedCallback();
		table.Reposition();
	}
	
	public override void Reposition(Action onRepositioned)
	{
		this.onRepositioned = onRepositioned;
		Reposition();
	}
	
	public override IList<UILayoutItem> GetItems()
	{
		IList<Transform> children = GetChildren();
		var items = new List<UILayoutItem>(children.Count);
		
		foreach (Transform child in children)
		{
			var item = child.GetComponent<UILayoutItem>();
			
			if (item)
			{
				items.Add(item);
			}
		}
		
		return items;
	}
	
	private IList<Transform> GetChildren()
	{
		Transform[] firstGenerationChildren = table.transform.GetFirstGenerationChildren();
		Array.Sort(firstGenerationChildren, GetSortingComparison());
		
		if (!table.hideInactive)
		{
			return firstGenerationChildren;
		}
		
		var activeElements = new List<Transform>(firstGenerationChildren.Length);
			
		for (int i = 0; i < firstGenerationChildren.Length; ++i)
		{
			Transform child = firstGenerationChildren[i];

			if (child.gameObject.activeSelf)
			{
				activeElements.Add(child);
			}
		}
		
		return activeElements;
	}
	
	private UITable.OnReposition GetOnRepositionedCallback()
	{
		Action handler = OnRepositioned;
		handler += InvokeOnRepositionedCallback;

		// Combines OnRepositioned and the callback, in that order, into one multicast Action
		// handed over as a UITable.OnReposition.
		return handler.Invoke;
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

		// Other sorting modes compare every pair as equal, leaving the order to Array.Sort.
		return delegate { return 0; };
	}
	
	private void InvokeOnRepositionedCallback()
	{
		var callback = onRepositioned;
		if (onRepositioned != null)
		{
			callback();
		}
		
		onRepositioned = null;
		// Both are cleared after firing, so each callback runs at most once and the table drops
		// this handler until the next Reposition.
		table.onReposition = null;
	}
}
