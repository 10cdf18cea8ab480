/*
 * Immutable description of one option button: its shorthand text, a green or red color, and an
 * action that stays null when the two-argument constructor is used.
 */
using System;

public sealed class PopupOptionInfo
{
	public enum ButtonColorType
	{
		Green,
		Red
	}

	public PopupOptionInfo(string shorthand, ButtonColorType buttonColor)
	{
		Shorthand = shorthand;
		ButtonColor = buttonColor;
	}

	public PopupOptionInfo(string shorthand, ButtonColorType buttonColor, Action action)
		: this(shorthand, buttonColor)
	{
		Action = action;
	}

	public Action Action { get; private set; }
	public ButtonColorType ButtonColor { get; private set; }
	public string Shorthand { get; private set; }
}
