/*
 * A step that can run and then raises Finished when it is done; IsQuick and DebugInfo describe the
 * step.
 */
using System;

public interface IExecutable
{
    bool IsQuick { get; }

    string DebugInfo { get; set; }

    event Action Finished;

    void Execute();
}
