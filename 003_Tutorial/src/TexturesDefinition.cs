/*
 * Texture set flags: SD is bit 1 and HD is bit 2, so the value 3 means both.
 */
using System;

[Flags]
public enum TexturesDefinition {
	SD = 1,
	HD = 2
}
