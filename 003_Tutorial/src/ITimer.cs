/*
 * Exposes just the remaining time, as a TimeSpan.
 */
using System;

public interface ITimer {
	TimeSpan RemainingTime { get; }
}
