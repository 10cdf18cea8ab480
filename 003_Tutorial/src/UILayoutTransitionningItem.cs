/*
 * Layout item that forwards to a UITransition, passing true to Show and Hide for the immediate
 * variants and false for the animated ones.
 */
using UnityEngine;

public sealed class UILayoutTransitionningItem : UILayoutItem
{
	[Tooltip("Object responsible for animated show/hide of the layout contents.")]
	[SerializeField]
	private UITransition viewTransition;

	public override void ShowAnimated()
	{
		viewTransition.Show(false);
	}

	public override void ShowImmediately()
	{
		viewTransition.Show(true);
	}

	public override void HideAnimated()
	{
		viewTransition.Hide(false);
	}

	public override void HideImmediately()
	{
		viewTransition.Hide(true);
	}
}
