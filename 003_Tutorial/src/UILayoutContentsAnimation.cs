/*
 * Plays show and hide sequences over a UILayout's items: when the layout reports a reposition and
 * autoShowItems is set, items are optionally hidden at once and then shown one by one,
 * itemShowDelay apart. Public methods show or hide everything immediately or animated, or animate
 * only a chosen subset while the rest appear instantly. Every show or hide first stops both
 * coroutines, so at most one sequence runs, and ContentsShown fires only when an animated show
 * completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILayoutContentsAnimation : MonoBehaviour
{
	[Tooltip("Layout to apply animation to contents of.")]
	[SerializeField]
	private UILayout layout;
	[Tooltip("Value indicating whether the layout items should be shown by default after reposition.")]
	[SerializeField]
	private bool autoShowItems = true;
	[Tooltip("Value indicating whether the contents' items must be automatically reset before setup.")]
	[SerializeField]
	private bool autoResetItems = true;
	[Tooltip("Delay between start showing of each contents' item.")]
	[SerializeField]
	private float itemShowDelay = 0.07f;
	
	private Coroutine showCoroutine;
	private Coroutine hideCoroutine;
	
	public event Action ContentsShown;
	
	private void Awake()
	{
		layout.Repositioned += Layout_Repositioned;
	}
	
	/// <summary>
	/// Items outside animatedItems appear at once, then the listed ones animate in list order;
	/// Contains walks animatedItems once per layout item.
	/// </summary>
	public void ShowContentsAnimatedSelective(IList<UILayoutItem> animatedItems)
	{
		IList<UILayoutItem> items = layout.GetItems();
		
		if (autoResetItems)
		{
			HideContents(items, false);
		}
		
		foreach (UILayoutItem item in items)
		{
			if (!animatedItems.Contains(item))
			{
				item.ShowImmediately();
			}
		}
		
		ShowContents(animatedItems, true);
	}
	
	public void ShowContentsAnimatedSelective(Predicate<UILayoutItem> animatedItemMatch)
	{
		IList<UILayoutItem> items = layout.GetItems();
		// Filters in layout order and copies to an array, so the coroutine walks a fixed snapshot.
		IEnumerable<UILayoutItem> animatedItems = items.Where(item => animatedItemMatch(item));
		ShowContentsAnimatedSelective(animatedItems.ToArray());
	}
	
	public void ShowContentsAnimatedSelective(int startIndex)
	{
		try
		{
			IList<UILayoutItem> items = layout.GetItems();
			// startIndex above the count makes the capacity negative and a negative one indexes
			// before the list; both surface as InvalidOperationException. startIndex equal to the
			// count shows everything at once and still raises ContentsShown.
			var animatedItems = new List<UILayoutItem>(items.Count - startIndex);
			
			for (int i = startIndex; i < items.Count; ++i)
			{
				animatedItems.Add(items[i]);
			}
			
			ShowContentsAnimatedSelective(animatedItems);
		}
		catch (IndexOutOfRangeException)
		{
			throw new InvalidOperationException(string.Format("Number of layout items is less then specified index {0}", startIndex));
		}
		catch (ArgumentOutOfRangeException)
		{
			throw new InvalidOperationException(string.Format("Number of layout items is less then specified index {0}", startIndex));
		}
	}
	
	public void ShowContents(bool animate)
	{
		IList<UILayoutItem> layoutItems = layout.GetItems();
		
		// Reset happens only before an animated show; an immediate show just shows items from
		// whatever state they are in.
		if (animate && autoResetItems)
		{
			HideContents(layoutItems, animate: false);
		}
		
		ShowContents(layoutItems, animate);
	}
	
	public void HideContents(bool animate)
	{
		IList<UILayoutItem> layoutItems = layout.GetItems();
		HideContents(layoutItems, animate);
	}
	
	private void Show()
	{
		IList<UILayoutItem> layoutItems = layout.GetItems();
		
		if (autoResetItems)
		{
			HideContents(layoutItems, animate: false);
		}
		
		ShowContents(layoutItems, animate: true);
	}
	
	private void ShowContents(IEnumerable<UILayoutItem> items, bool animate)
	{
		StopCoroutines();
		
		if (animate)
		{
			showCoroutine = StartCoroutine(ShowCoroutine(items));
		}
		else
		{
			foreach (UILayoutItem item in items)
			{
				item.ShowImmediately();
			}
		}
	}
	
	private void HideContents(IEnumerable<UILayoutItem> items, bool animate)
	{
		StopCoroutines();
		
		if (animate)
		{
			hideCoroutine = StartCoroutine(HideCoroutine(items));
		}
		else
		{
			foreach (UILayoutItem item in items)
			{
				item.HideImmediately();
			}
		}
	}
	
	private IEnumerator ShowCoroutine(IEnumerable<UILayoutItem> items)
	{
		foreach (UILayoutItem item in items)
		{
			item.ShowAnimated();
			// The delay also follows the last item: five items at 0.07 s start at 0 through 0.28 s
			// and ContentsShown fires near 0.35 s.
			yield return new WaitForSeconds(itemShowDelay);
		}
		
		// Cleared before the event so a handler that starts another show keeps its new coroutine
		// reference instead of having it overwritten with null.
		showCoroutine = null;
		OnContentsShown();
	}
	
	private IEnumerator HideCoroutine(IEnumerable<UILayoutItem> items)
	{
		foreach (UILayoutItem item in items)
		{
			item.HideAnimated();
			yield return new WaitForSeconds(itemShowDelay);
		}
		
		hideCoroutine = null;
	}
	
	private void StopCoroutines()
	{
		// Stopping a show coroutine here means its ContentsShown is never raised.
		if (showCoroutine != null)
		{
			StopCoroutine(showCoroutine);
			showCoroutine = null;
		}
		
		if (hideCoroutine != null)
		{
			StopCoroutine(hideCoroutine);
			hideCoroutine = null;
		}
	}
	
	private void OnContentsShown()
	{
		var callback = ContentsShown;
		if (callback != null)
		{
			callback();
		}
	}
	
	private void Layout_Repositioned()
	{
		if (autoShowItems)
		{
			Show();
		}
	}
}
