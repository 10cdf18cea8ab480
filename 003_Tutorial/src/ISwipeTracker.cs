/*
 * Swipes arrive as a Vector2, and the tracker can be switched between interactive and not.
 */
using System;
using UnityEngine;

public interface ISwipeTracker {
	event Action<Vector2> Swipe;

	bool IsInteractive { get; set; }
}
