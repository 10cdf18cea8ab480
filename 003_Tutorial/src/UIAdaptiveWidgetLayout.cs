/*
 * Forwards reposition requests to the assigned UIAdaptiveWidget and reports this layout as
 * repositioned whenever the widget raises its Repositioned event.
 */
using System;
using UnityEngine;

public sealed class UIAdaptiveWidgetLayout : UILayout
{
	[SerializeField]
	private UIAdaptiveWidget widget;
	
	private void Awake()
	{
		widget.Repositioned += Widget_Repositioned;
	}
	
	public override void Reposition()
	{
		widget.Reposition();
	}
	
	public override void Reposition(Action onRepositioned)
	{
		widget.Reposition(onRepositioned);
	}
	
	private void Widget_Repositioned()
	{
		OnRepositioned();
	}
}
