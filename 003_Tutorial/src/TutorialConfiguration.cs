using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Tutorial;

/// <summary>
/// The tutorial parts of the game config: its active parts, each named by its config's Name,
/// which is also the id that the player's progress and the PartCompleted conditions refer to.
/// </summary>
public sealed class TutorialConfiguration : ITutorialConfiguration
{
    private readonly IList<TutorialPartConfig> activePartConfigs;

    public TutorialConfiguration(ClientGameConfig clientGameConfig)
    {
        AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

        var partConfigs = clientGameConfig.TutorialPartsConfig ?? new List<TutorialPartConfig>();
        activePartConfigs = partConfigs.Where(part => part.IsActive).ToList();
    }

    /// <summary>
    /// A new list, in config order, of the active parts whose id is not in except.
    /// </summary>
    public IList<ITutorialPartData> GetTutorialPartsExcept(IEnumerable<string> except)
    {
        AssertUtils.NotNull(except, "except");

        var exceptSet = new HashSet<string>(except);
        return activePartConfigs
            .Where(part => !exceptSet.Contains(part.Name))
            .Select(GetTutorialPartData)
            .ToList();
    }

    /// <summary>
    /// Whether the parts include every active part of the config.
    /// </summary>
    public bool IsCompleteSetOfTutorialParts(IList<string> parts)
    {
        AssertUtils.NotNull(parts, "parts");

        return activePartConfigs.All(part => parts.Contains(part.Name));
    }

    private static ITutorialPartData GetTutorialPartData(TutorialPartConfig partCfg)
    {
        return new TutorialPartData
        {
            Id = partCfg.Name,
            CanSkip = partCfg.CanSkip,
            Priority = partCfg.Priority,
            SkipCondition = new ConfiguredTutorialConditionData(partCfg.SkipCondition),
            StartCondition = new ConfiguredTutorialConditionData(partCfg.StartCondition),
            Steps = GetTutorialSteps(partCfg.StepsConfig)
        };
    }

    private static IList<ITutorialStepData> GetTutorialSteps(IList<TutorialStepConfig> stepsConfig)
    {
        var steps = new List<ITutorialStepData>(stepsConfig.Count);
        foreach (var stepCfg in stepsConfig)
        {
            steps.Add(new TutorialStepData
            {
                Message = new TutorialMessageData(stepCfg.Message.MessageKey ?? string.Empty),
                WaitUserAction = new ConfiguredTutorialWaitUserActionData(stepCfg.WaitUserAction)
            });
        }

        return steps;
    }
}
