/*
 * UI control events: Pressed and Hover, each with a bool, and Click.
 */
using System;

public interface IUIEventControl {

	event Action<bool> Pressed;

	event Action<bool> Hover;

	event Action Click;
}
