/*
 * Two-option dialog. Setup sets the text, configures both option views and registers onCancel as
 * the before-close callback. Picking either option removes that callback before hiding, so closing
 * through an option does not leave onCancel registered.
 */
using System;
using UnityEngine;

public sealed class PopupOptionSelection : Popup
{
	[SerializeField]
	private UILabel textLabel;
	[SerializeField]
	private PopupOptionView option1View;
	[SerializeField]
	private PopupOptionView option2View;

	private void Start()
	{
		this.option1View.Selected += OptionView_Selected;
		this.option2View.Selected += OptionView_Selected;
	}

	public void Setup(string title, string text, PopupOptionInfo option1, PopupOptionInfo option2, Action onCancel)
	{
		this.SetCaption(title);
		this.textLabel.text = text;

		this.option1View.Setup(option1);
		this.option2View.Setup(option2);

		this.SetOnBeforeCloseCallback(onCancel);
	}

	private void OptionView_Selected()
	{
		this.SetOnBeforeCloseCallback(null);
		this.Hide();
	}
}
