/*
 * Collects one line of text from the player and passes it to the onSubmit callback when the submit
 * button is pressed, then hides.
 */
using System;
using UnityEngine;

public sealed class PopupInput : Popup
{
	[Tooltip("Input field where player can type in smth.")]
	[SerializeField] private UIInput input;

	[Tooltip("Label containing text describing popup's purpose.")]
	[SerializeField] private UILabel textLabel;

	[Tooltip("Button which submits the typed in text.")]
	[SerializeField] private UIEventButton submitButton;

	[Tooltip("Label containing text describing the button's action.")]
	[SerializeField] private UILabel buttonLabel;

	private Action<string> onSubmit;

	protected override void Awake()
	{
		base.Awake();
		// Awake runs once per instance, so the click handler is attached a single time, before any
		// Setup.
		submitButton.Click += SubmitButton_Click;
	}

	public void Setup(string title, string message, string buttonText, string initialTypedText, Action<string> onSubmit, UIInput.OnValidate inputValifation = null)
	{
		this.onSubmit = onSubmit;
		textLabel.text = message;
		input.value = initialTypedText;
		buttonLabel.text = buttonText;
		// Passing no validator sets onValidate to null, which clears a validator left by an
		// earlier Setup.
		input.onValidate = inputValifation;
		SetCaption(title);
	}

	private void SubmitInput()
	{
		// A null onSubmit is allowed; the popup still hides.
		if (onSubmit != null)
		{
			onSubmit(input.value);
		}
	}

	private void SubmitButton_Click()
	{
		SubmitInput();
		Hide();
	}
}
