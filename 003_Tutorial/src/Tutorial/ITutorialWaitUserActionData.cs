/*
 * Describes an awaited user action by name and location names, with boolean, integer and string
 * parameters looked up by a string key.
 */
using System.Collections.Generic;

namespace Tutorial
{
    public interface ITutorialWaitUserActionData
    {
        string Name { get; }
        IEnumerable<string> RequiredLocationsUnion { get; }

        bool GetBooleanParameter(string parameter);
        int GetIntegerParameter(string parameter);
        string GetStringParameter(string parameter);
    }
}
