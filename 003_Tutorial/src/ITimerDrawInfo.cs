/*
 * Timer text, a text-changed flag, and the remaining TimeSpan for display.
 */
using System;

public interface ITimerDrawInfo {
	bool IsTextChanged { get; }
	string TimerText { get; }
	TimeSpan TimerRemainingTime { get; }
}
