/*
 * Repositions the first UILayout on this object and on each descendant, spreading the work over
 * frames from the innermost layouts outward. CollectLayouts groups layouts by how many layout
 * levels lie below them, RepositionCoroutine runs one group per frame from group 0 up, then raises
 * this controller's notification and a one-shot callback. A new request stops an unfinished run
 * and starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class UIRepositionController : UILayout
{
	[Tooltip("Value indicating whether the repositioning should be executed just after the game object is enabled.")]
	[SerializeField]
	private bool repositionOnEnable = true;
	
	/// <summary>
	/// Key is a layout's height: 0 for layouts with none beneath them, k when the deepest nested
	/// layout chain below is k levels down.
	/// </summary>
	private readonly Dictionary<int, List<object>> repositionablesDictionary = new Dictionary<int, List<object>>();
	
	private int maxLevelInChildrenIndex = 0;
	private Coroutine currentCoroutine;
	private Action onRepositioned;
	
	public int FramesToExecute
	{
		// One frame per group, since RepositionCoroutine yields after each.
		get { return repositionablesDictionary.Count; }
	}
	
	private void OnEnable()
	{
		if (repositionOnEnable)
		{
			Reposition();
		}
	}
	
	public override void Reposition()
	{
		Reposition(true);
	}
	
	public override void Reposition(Action onRepositioned)
	{
		// Stored rather than passed, so it survives a run stopped by a later Reposition() and
		// fires when that later run completes.
		this.onRepositioned = onRepositioned;
		Reposition();
	}
	
	private void CollectRepositionables()
	{
		repositionablesDictionary.Clear();
		maxLevelInChildrenIndex = CollectLayouts(transform, repositionablesDictionary, 0);
	}
	
	private void Reposition(bool updateRepositionables)
	{
		if (currentCoroutine != null)
		{
			Logger.Log(string.Format("Can't finish reposition elements on {0} game object.", gameObject.name), "UI");
			StopCoroutine(currentCoroutine);
		}
		
		if (updateRepositionables)
		{
			CollectRepositionables();
		}

		if (repositionablesDictionary.Count == 0)
		{
			Logger.LogError("Can't reposition elements. Please call CollectRepositionables first.", "UNGROUPED");
			return;
		}
		
		// Inactive objects cannot start coroutines, so nothing runs and any stored callback waits
		// for a later call.
		if (gameObject.activeInHierarchy && gameObject.activeSelf)
		{
			currentCoroutine = StartCoroutine(RepositionCoroutine());
		}
	}
	
	private void RepositionComponents(IEnumerable<object> components)
	{
		foreach (object component in components)
		{
			if (component != null)
			{
				IUILayout layout = component as IUILayout;
				
				// This controller is a UILayout itself and may be collected from the root, so it
				// is skipped to avoid re-entering Reposition.
				if (layout != null && !object.ReferenceEquals(this, layout))
				{
					layout.Reposition();
				}
			}
		}
	}
	
	private static List<object> GetRepositionableComponents(Transform root)
	{
		var result = new List<object>();

		UILayout layout = root.GetComponent<UILayout>();
		if (layout != null)
		{
			result.Add(layout);
		}

		return result;
	}
	
	private IEnumerator RepositionCoroutine()
	{
		int index = 0;
		
		while (index < maxLevelInChildrenIndex + 1)
		{
			RepositionComponents(repositionablesDictionary[index]);
			// Waiting a frame between groups lets each outer layout run after the layouts nested
			// inside it have been placed.
			yield return null;
			
			++index;
		}
		
		currentCoroutine = null;
		OnRepositioned();
		InvokeOnRepositionedCallback();
	}
	
	/// <summary>
	/// currentTreeLevel counts layout-bearing ancestors; the result is the deepest such count in
	/// this subtree. E.g. layout R, plain child A, layout grandchild B: B returns 1 and is stored
	/// under 1 - 1 = 0, A passes 1 up, and R is stored under 1 - 0 = 1.
	/// </summary>
	private int CollectLayouts(Transform root, Dictionary<int, List<object>> componentsTree, int currentTreeLevel)
	{
		int childrenLevel = currentTreeLevel;
		int maxLevelInChildrenTree = 0;

		List<object> components = GetRepositionableComponents(root);
		bool hasLayoutComponents = components.Count > 0;
		
		if (hasLayoutComponents)
		{
			++childrenLevel;
			maxLevelInChildrenTree = currentTreeLevel;
		}
		else
		{
			// A subtree without layouts returns one below its level, so it never raises a parent's
			// maximum.
			maxLevelInChildrenTree = currentTreeLevel - 1;
		}

		if (root.childCount > 0)
		{
			foreach (Transform child in root)
			{
				int childMaxLevel = CollectLayouts(child, componentsTree, childrenLevel);
				
				if (childMaxLevel > maxLevelInChildrenTree)
				{
					maxLevelInChildrenTree = childMaxLevel;
				}
			}
		}

		if (hasLayoutComponents)
		{
			int repositionIndex = maxLevelInChildrenTree - currentTreeLevel;
			
			if (componentsTree.ContainsKey(repositionIndex))
			{
				componentsTree[repositionIndex].AddRange(components);
			}
			else
			{
				componentsTree[repositionIndex] = components;
			}
		}

		return maxLevelInChildrenTree;
	}
	
	private void InvokeOnRepositionedCallback()
	{
		if (onRepositioned != null)
		{
			// Cleared before invoking so a callback that calls Reposition(Action) keeps the new
			// callback it sets.
			var temporaryHanlder = onRepositioned;
			onRepositioned = null;
			
			temporaryHanlder();
		}
	}
}
