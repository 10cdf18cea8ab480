/*
 * Moves each transform returned by GetFirstGenerationChildren by the negated center of the widget
 * bounds measured relative to this transform, along the enabled axes. It repositions at Start and,
 * with executeInUpdate, in LateUpdate: every frame, or, with a non-negative timeToGiveUpCentering,
 * only until that much frame time has passed since enabling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class UICenterWidgets : UILayout
{
	[Tooltip("Value indicating whether the table should be centered along the x-axis.")]
	[SerializeField]
	private bool centerByX = true;
	[Tooltip("Value indicating whether the table should be centered along the y-axis.")]
	[SerializeField]
	private bool centerByY;
	[Tooltip("Value indicating whether the table's position should be recalculated in Update().")]
	[SerializeField]
	private bool executeInUpdate;
	[Tooltip("Amount of time to be passed for the table must give up centering in update.")]
	[SerializeField]
	private float timeToGiveUpCentering = -1f;
	
	private float timePassedSinceEnabled;
	private bool isTemporaryExecuteInUpdate;
	
	private void Start()
	{
		Reposition();
	}
	
	private void OnEnable()
	{
		RestartTemporaryUpdate();
	}
	
	private void LateUpdate()
	{
		if (executeInUpdate)
		{
			if (isTemporaryExecuteInUpdate)
			{
				// Once the accumulated time reaches the limit, repositioning stops until OnEnable
				// resets the counter.
				if (timePassedSinceEnabled < timeToGiveUpCentering)
				{
					timePassedSinceEnabled += Time.deltaTime;
					Reposition();
				}
			}
			else
			{
				Reposition();
			}
		}
	}

	[ContextMenu("Reposition")]
	public override void Reposition()
	{
		Transform[] widgets = GetFirstGenerationChildrenWidgets();
		Vector2 widgetsOffset = GetWidgetsOffset();

		RepositionWidgets(widgets, widgetsOffset);

		OnRepositioned();
	}

	public override void Reposition(System.Action onRepositioned)
	{
		Reposition();
		onRepositioned();
	}

	private void RepositionWidgets(IList<Transform> widgets, Vector3 widgetsOffset)
	{
		for (int index = 0; index < widgets.Count; ++index)
		{
			Transform widgetTransform = widgets[index];
			// The offset is added, not assigned, so repeated calls shift positions cumulatively
			// from wherever the previous call left them.
			widgetTransform.localPosition += widgetsOffset;
		}
	}

	private Transform[] GetFirstGenerationChildrenWidgets()
	{
		return transform.GetFirstGenerationChildren();
	}

	private Vector2 GetWidgetsOffset()
	{
		Bounds cachedWidgetsBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);

		// E.g. bounds centered at (30, -20) with only centerByX give (-30, 0); the Vector2 becomes
		// a Vector3 with z 0, so depth never changes.
		float x = centerByX ? -cachedWidgetsBounds.center.x : 0f;
		float y = centerByY ? -cachedWidgetsBounds.center.y : 0f;

		return new Vector2(x, y);
	}

	private void RestartTemporaryUpdate()
	{
		isTemporaryExecuteInUpdate = (timeToGiveUpCentering >= 0f);
		timePassedSinceEnabled = 0f;
	}
}
