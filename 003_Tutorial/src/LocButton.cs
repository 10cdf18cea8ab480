/*
 * Raises Click with the LocLang set in the inspector whenever its UIEventButton is clicked; the
 * hook is made in Awake, so the button must already be assigned.
 */
using System;
using UnityEngine;

public sealed class LocButton : MonoBehaviour
{
	public event Action<LocLang> Click;

	[SerializeField] private LocLang language;

	[SerializeField] private UIEventButton button;

	private void Awake()
	{
		button.Click += Button_Click;
	}

	private void Button_Click()
	{
		OnClickEvt(language);
	}

	private void OnClickEvt(LocLang lang)
	{
		var handler = Click;
		if (handler != null)
		{
			handler(lang);
		}
	}
}
