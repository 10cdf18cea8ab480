/*
 * Wraps one configured tutorial condition as Tutorial.ITutorialConditionData, built entirely in
 * the constructor. Its parameter list becomes a name-keyed dictionary, and its nested conditions
 * become a tree of the same type. The typed getters only read that dictionary. A missing name is
 * logged under "TUTORIAL" and answered with 0, false or an empty string rather than an exception,
 * so callers that must tell absence apart should ask HasParameter first.
 */
using System.Collections.Generic;

using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// Contains information about the configured tutorial condition.
/// </summary>
public sealed class ConfiguredTutorialConditionData : Tutorial.ITutorialConditionData
{
    /// <summary>
    /// Keyed by each parameter's Name converted to text; it is only read after construction.
    /// </summary>
    private readonly Dictionary<string, TutorialParameter> parameters;

    public ConfiguredTutorialConditionData(TutorialActionCondition cfg)
    {
        parameters = CreateParameters(cfg.Parameters);
        Name = cfg.Name.ToString();
        // Recursive: each inner condition builds its own parameters and inner conditions, so the
        // whole nested tree exists once this returns.
        InnerConditions = CreateInnerConditions(cfg.InnerConditions);
    }

    public string Name { get; private set; }

    public IList<Tutorial.ITutorialConditionData> InnerConditions { get; private set; }

    /// <summary>
    /// Determines whether [has parameter] [the specified parameter].
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>
    ///   <c>True</c> if [has parameter] [the specified parameter]; otherwise, <c>false</c>.
    /// </returns>
    public bool HasParameter(string parameter)
    {
        return parameters.ContainsKey(parameter);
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

        Logger.LogError("No integer tutorial parameter " + parameter + " configured of the condition " + Name, "TUTORIAL");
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

        Logger.LogError("No boolean tutorial parameter " + parameter + " configured of the condition " + Name, "TUTORIAL");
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

            // This one name holds an integer, which is cast to TutorialLocationName and returned
            // as text, so its ValueString is never read.
            if (parameter == "TutorialLocationName")
            {
                return ((TutorialLocationName)param.ValueInteger).ToString();
            }

            return param.ValueString;
        }

        Logger.LogError("No string tutorial parameter " + parameter + " configured of the condition " + Name, "TUTORIAL");
        return string.Empty;
    }

    private static Dictionary<string, TutorialParameter> CreateParameters(IList<TutorialParameter> parameters)
    {
        var result = new Dictionary<string, TutorialParameter>(parameters.Count);
        foreach (var param in parameters)
        {
            // Dictionary.Add throws on a repeated name, so two parameters with the same name in
            // one condition stop construction.
            result.Add(param.Name.ToString(), param);
        }

        return result;
    }

    private IList<Tutorial.ITutorialConditionData> CreateInnerConditions(IList<TutorialActionCondition> innerConditions)
    {
        // An empty configured list gives an empty list, never null.
        var result = new List<Tutorial.ITutorialConditionData>(innerConditions.Count);
        foreach (var cfg in innerConditions)
        {
            var predicate = new ConfiguredTutorialConditionData(cfg);
            result.Add(predicate);
        }

        return result;
    }
}
