/*
 * Supplies a sequence of executable actions, returned as an IEnumerable of IExecutable.
 */
using System.Collections.Generic;

public interface IActionsProvider
{
    IEnumerable<IExecutable> CreateActions();
}
