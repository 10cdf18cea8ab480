/*
 * Read-only source of the current UTC time as a DateTime.
 */
using System;

public interface ITimeProvider {
	DateTime UtcNow { get; }
}
