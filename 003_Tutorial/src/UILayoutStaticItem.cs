/*
 * Layout item without animation: both show methods activate the target and both hide methods
 * deactivate it, so every change is instant.
 */
using UnityEngine;

public sealed class UILayoutStaticItem : UILayoutItem
{
	[Tooltip("Target layout contents' item.")]
	[SerializeField]
	private GameObject target;

	public override void ShowAnimated()
	{
		target.SetActive(true);
	}

	public override void ShowImmediately()
	{
		target.SetActive(true);
	}

	public override void HideAnimated()
	{
		target.SetActive(false);
	}

	public override void HideImmediately()
	{
		target.SetActive(false);
	}
}
