/*
 * Confirmation popup with a title and message; its yes button calls Application.Quit.
 */
using UnityEngine;

public sealed class PopupApplicationQuit : Popup
{
	[SerializeField]
	private UILabel textLabel;
	[SerializeField]
	private UIEventButton yesButton;

	private void Start()
	{
		this.yesButton.Click += YesButton_Click;
	}

	public void Setup(string title, string text)
	{
		this.SetCaption(title);
		this.textLabel.text = text;
	}

	private void YesButton_Click()
	{
		Application.Quit();
	}
}
