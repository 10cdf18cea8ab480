/*
 * Repositions a layout, optionally with a callback, and has a Repositioned event.
 */
using System;

public interface IUILayout {
	event Action Repositioned;

	void Reposition();
	void Reposition(Action onRepositioned);
}
