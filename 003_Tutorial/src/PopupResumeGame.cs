/*
 * Pauses the game while open: once showing finishes, it saves Time.timeScale and sets it to 0, and
 * it restores the saved value when hiding starts.
 */
using UnityEngine;

public sealed class PopupResumeGame : Popup
{
	[SerializeField] private UIEventButton acceptButton;

	private float currentTimeScale;

	protected override void Awake()
	{
		base.Awake();
		acceptButton.Click += AcceptButton_Click;
	}

	protected override void OnFinishShow()
	{
		currentTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	protected override void OnStartHide()
	{
		Time.timeScale = currentTimeScale;
	}

	private void AcceptButton_Click()
	{
		Hide();
	}
}
