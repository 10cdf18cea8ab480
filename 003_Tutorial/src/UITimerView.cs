/*
 * Timer view shown and hidden through a UITransition, writing the time text into a label that can
 * be swapped at runtime. Hiding is instant when the timer never started or was force-finished, and
 * animated otherwise.
 */
using UnityEngine;

public sealed class UITimerView : TimerView
{
	[Tooltip("Object responsible for animated show/hide of the timer.")]
	[SerializeField]
	private UITransition uiAnimatedTransition;

	[Tooltip("Label visualizing the remaining time.")]
	[SerializeField]
	private UILabel timerLabel;


	/// <summary>
	/// Replaces the serialized label; later time updates go to the new one.
	/// </summary>
	public void SetLabelToDisplay(UILabel label)
	{
		timerLabel = label;
	}

	protected override void SetTimeText(string timeText)
	{
		timerLabel.text = timeText;
	}

	protected override void OnShow()
	{
		uiAnimatedTransition.Show(false);
	}

	protected override void OnHide(HideCondition hideCondition)
	{
		var isInstantHide = IsInstantHide(hideCondition);
		uiAnimatedTransition.Hide(isInstantHide);
	}

	private bool IsInstantHide(HideCondition hideCondition)
	{
		switch (hideCondition)
		{
			case HideCondition.NotStarted:
			case HideCondition.ForceFinihsed:
				return true;

			default:
				return false;
		}
	}
}
