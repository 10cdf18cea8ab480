/*
 * Contract for layout parts that show or hide, either animated or immediately.
 */
using UnityEngine;

public abstract class UILayoutItem : MonoBehaviour
{
	public abstract void ShowAnimated();

	public abstract void ShowImmediately();

	public abstract void HideAnimated();

	public abstract void HideImmediately();
}
