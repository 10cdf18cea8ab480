/*
 * An item that reports when it last changed, as a DateTime.
 */
using System;

public interface IChangeableItem
{
    DateTime LastChangeTimeStamp { get; }
}
