/*
 * Wraps one configured tutorial wait-for-user action as Tutorial.ITutorialWaitUserActionData. The
 * constructor converts its parameters into a name-keyed dictionary and its required locations into
 * strings once; afterwards every member only reads them. Lookups of unknown parameter names are
 * logged under "TUTORIAL" and return 0, false or an empty string.
 */
using System.Collections.Generic;

using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// Contains information about the configured tutorial wait action.
/// </summary>
public sealed class ConfiguredTutorialWaitUserActionData : Tutorial.ITutorialWaitUserActionData
{
    private readonly Dictionary<string, TutorialParameter> parameters;
    /// <summary>
    /// Each configured location turned into text with ToString, kept in configured order.
    /// </summary>
    private readonly IList<string> requiredLocations;

    public ConfiguredTutorialWaitUserActionData(TutorialWaitUserAction cfg)
    {
        parameters = CreateParameters(cfg.Parameters);
        requiredLocations = CreateRequiredLocations(cfg);
        Name = cfg.Name.ToString();
    }

    public string Name { get; private set; }

    public IEnumerable<string> RequiredLocationsUnion
    {
        // Returns the stored list itself under the IEnumerable type, not a new sequence per call.
        get { return requiredLocations; }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>The integer value.</returns>
    public int GetIntegerParameter(string parameter)
    {
        if (parameters.ContainsKey(parameter))
        {
            var param = parameters[parameter];
            return param.ValueInteger;
        }

        // The log names the wait action so the message points at the configuration entry that
        // lacks the parameter.
        Logger.LogError("No integer tutorial parameter " + parameter + " configured of the wait action " + Name, "TUTORIAL");
        return 0;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>The bool value.</returns>
    public bool GetBooleanParameter(string parameter)
    {
        if (parameters.ContainsKey(parameter))
        {
            var param = parameters[parameter];
            return param.ValueBoolean;
        }

        Logger.LogError("No boolean tutorial parameter " + parameter + " configured of the wait action " + Name, "TUTORIAL");
        return false;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>The string value.</returns>
    public string GetStringParameter(string parameter)
    {
        if (parameters.ContainsKey(parameter))
        {
            var param = parameters[parameter];

            // As for conditions, this parameter holds an integer that is cast to
            // TutorialLocationName and rendered as text; other string parameters come from
            // ValueString.
            if (parameter == "TutorialLocationName")
            {
                return ((TutorialLocationName)param.ValueInteger).ToString();
            }

            return param.ValueString;
        }

        Logger.LogError("No string tutorial parameter " + parameter + " configured of the wait action " + Name, "TUTORIAL");
        return string.Empty;
    }

    private static Dictionary<string, TutorialParameter> CreateParameters(IList<TutorialParameter> parameters)
    {
        var result = new Dictionary<string, TutorialParameter>(parameters.Count);
        foreach (var param in parameters)
        {
            // A duplicate parameter name makes Dictionary.Add throw, aborting construction.
            result.Add(param.Name.ToString(), param);
        }

        return result;
    }

    private static IList<string> CreateRequiredLocations(TutorialWaitUserAction cfg)
    {
        // Capacity is sized from the configured count; no locations gives an empty list.
        var result = new List<string>(cfg.RequiredLocationsUnion.Count);
        foreach (var location in cfg.RequiredLocationsUnion)
        {
            result.Add(location.ToString());
        }

        return result;
    }
}
