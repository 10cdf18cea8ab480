/*
 * A UI scope with an active flag and Entered and Exit events.
 */
using System;

public interface IUIScope {
	event Action	Entered;
	event Action	Exit;

	bool			IsActive { get; }
}
