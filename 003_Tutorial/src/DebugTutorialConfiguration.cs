/*
 * Builds a fixed, in-code set of tutorial parts and returns it through ITutorialConfiguration,
 * filtered by part id. Each request calls CreateTutorialPartsConfig, which collects
 * TutorialPartConfig objects from the GetPartCfg_ methods. GetDebugTutorialParts then drops those
 * whose IsActive is false and converts the rest with GetTutorialPartData and GetTutorialSteps. The
 * part builders share a few factories for wait actions, location conditions, part-completed
 * conditions and And/Or combinations, so every condition is a tree of TutorialActionCondition
 * nodes carrying named TutorialParameter values. The class has no fields, so every call rebuilds
 * all objects from scratch.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Configuration.Data;
using System.Linq;
using Tutorial;

/// <summary>
/// Defines its parts in code rather than reading external data. Changing the tutorial means editing
/// a GetPartCfg_ method and, for a new part, listing it in CreateTutorialPartsConfig.
/// </summary>
public sealed class DebugTutorialConfiguration : ITutorialConfiguration
{
    /// <summary>
    /// Returns the active parts whose Id is not in except, in CreateTutorialPartsConfig order. For
    /// example, passing {"Greeting"} returns every other active part, and an empty except returns
    /// them all. Ids are compared with default string equality, so the case must match the Name set
    /// in the part builder.
    /// </summary>
    public IList<ITutorialPartData> GetTutorialPartsExcept(IEnumerable<string> except)
    {
        var parts = new List<ITutorialPartData>();
        // Materialized once, so a lazy or one-shot sequence is enumerated a single time rather
        // than once per part. A null except throws here in ToList.
        var exceptList = except.ToList();
        // Rebuilds every part on each call, so callers get new instances every time.
        foreach (var part in GetDebugTutorialParts())
        {
            if (!exceptList.Contains(part.Id))
            {
                parts.Add(part);
            }
        }
        return parts;
    }

    /// <summary>
    /// Returns false for every argument, including an empty list or one naming every part. The
    /// argument is never read.
    /// </summary>
    public bool IsCompleteSetOfTutorialParts(IList<string> parts)
    {
        return false;
    }

    /// <summary>
    /// Maps one config to runtime data. The config Name becomes the Id that GetTutorialPartsExcept
    /// filters on, and it is the string that CreateTutorialPartCompletedCondition is given
    /// elsewhere. Both conditions are wrapped even when a builder never set them, so a part with no
    /// SkipCondition gets a wrapper around whatever default TutorialPartConfig holds.
    /// </summary>
    private ITutorialPartData GetTutorialPartData(TutorialPartConfig partCfg)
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

    /// <summary>
    /// Converts step configs in their list order into one ITutorialStepData each. The result list
    /// is presized to the config count.
    /// </summary>
    private IList<ITutorialStepData> GetTutorialSteps(IList<TutorialStepConfig> stepsConfig)
    {
        var steps = new List<ITutorialStepData>(stepsConfig.Count);
        foreach (var stepCfg in stepsConfig)
        {
            // A null MessageKey is replaced by an empty string before TutorialMessageData is
            // built. Within this class, only CreateTapScreenMessageStepCfg assigns a Message with
            // a key.
            var step = new TutorialStepData
            {
                Message = new TutorialMessageData(stepCfg.Message.MessageKey ?? string.Empty),
                WaitUserAction = new ConfiguredTutorialWaitUserActionData(stepCfg.WaitUserAction)
            };
            steps.Add(step);
        }
        return steps;
    }

    /// <summary>
    /// Builds every config, keeps those with IsActive true and converts them, preserving list
    /// order. A part that never sets IsActive passes the filter only if TutorialPartConfig defaults
    /// it to true.
    /// </summary>
    private IList<ITutorialPartData> GetDebugTutorialParts()
    {
        IList<TutorialPartConfig> partConfigs = CreateTutorialPartsConfig();
        var parts = new List<ITutorialPartData>(partConfigs.Count);

        foreach (var partCfg in partConfigs)
        {
            // Inactive configs are skipped before conversion, so their conditions and steps are
            // never turned into runtime data.
            if (!partCfg.IsActive) continue;
            ITutorialPartData tutorialPartData = GetTutorialPartData(partCfg);
            parts.Add(tutorialPartData);
        }

        parts.AddRange(
            new ITutorialPartData[]
            {
            });
        return parts;
    }

    /// <summary>
    /// Lists which parts exist and their order. A GetPartCfg_ method takes effect only once it is
    /// called here. This order is the order returned to callers, not priority order. For example,
    /// Training_OpenSoldierTrainingMenu (priority 40) comes before Training_InitializeTraining
    /// (priority 45).
    /// </summary>
    private IList<TutorialPartConfig> CreateTutorialPartsConfig()
    {
        return new[]
        {
            GetPartCfg_Greeting(),
            GetPartCfg_FirstBloodBriefing_FindBattle(),
            GetPartCfg_FirstBloodBriefing_SelectCampaign(),
            GetPartCfg_FirstBloodBriefing_SelectMission(),
            GetPartCfg_FirstBloodBriefing_SelectMissionDifficulty(),
            GetPartCfg_FirstBloodBriefing_StartBattle(),
            GetPartCfg_FirstMapExploration_Intro(),
            GetPartCfg_FirstMapExploration_FindOpponent(),
            GetPartCfg_FirstBattle_Start(),
            GetPartCfg_FirstHealing_Intro(),
            GetPartCfg_FirstHealing_Heal(),
            GetPartCfg_Training_Intro(),
            GetPartCfg_Training_SelectSoldier(),
            GetPartCfg_Training_OpenSoldierTrainingMenu(),
            GetPartCfg_Training_InitializeTraining(),
            GetPartCfg_Training_TrainSoldier(),
            GetPartCfg_Equipment_Intro(),
            GetPartCfg_Equipment_SelectSoldier(),
            GetPartCfg_Equipment_OpenSoldierEquipmentMenu(),
            GetPartCfg_Equipment_OpenInventory(),
            GetPartCfg_Equipment_SelectEquipment(),
            GetPartCfg_Equipment_SetEquipment(),
            GetPartCfg_MissionCompletionCongrats(),
            GetPartCfg_MissionFullExplorationCongrats(),
        };
    }

    /// <summary>
    /// First part, gated on the Hangar location. It waits for SecondsPassed with a counter of 1 in
    /// the Hangar, then shows the greeting message until a screen tap.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Greeting()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.Hangar);

        TutorialStepConfig secondsPassedStep = CreateSecondsPassedStepCfg(1, TutorialLocationName.Hangar);
        // Called with no locations, so this tap step's RequiredLocationsUnion stays empty, unlike
        // the other message steps, which list a location.
        TutorialStepConfig tapScreenMessageStep = CreateTapScreenMessageStepCfg("TutorialMessage_Greeting");

        // StepsConfig = { ... } is a collection initializer. It calls Add on the list
        // TutorialPartConfig already holds instead of assigning a new one, so TutorialPartConfig
        // must create that list itself.
        return new TutorialPartConfig
        {
            Name = "Greeting",
            IsActive = true,
            Priority = 200,
            StartCondition = locationCondition,
            StepsConfig =
            {
                secondsPassedStep,
                tapScreenMessageStep
            }
        };
    }

    /// <summary>
    /// Starts in the Hangar, asks for a tap on button tag 0, then ends with the step from
    /// CreateIncompletabelStepCfg. Its SkipCondition, shared with the next three briefing parts,
    /// becomes true once FirstBloodBriefing_StartBattle is completed.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBloodBriefing_FindBattle()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.Hangar);

        TutorialStepConfig tapButtonStep = CreateTapButtonStepCfg(0, TutorialLocationName.Hangar);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "FirstBloodBriefing_FindBattle",
            IsActive = true,
            Priority = 190,
            StartCondition = locationCondition,
            SkipCondition = CreateTutorialPartCompletedCondition("FirstBloodBriefing_StartBattle"),
            StepsConfig =
            {
                tapButtonStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Same shape as FindBattle, but in the Battle location with button tag 3. CanSkip is set to
    /// false and IsActive is left at its default.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBloodBriefing_SelectCampaign()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.Battle);

        TutorialStepConfig tapButtonStep = CreateTapButtonStepCfg(3, TutorialLocationName.Battle);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "FirstBloodBriefing_SelectCampaign",
            CanSkip = false,
            Priority = 180,
            StartCondition = locationCondition,
            SkipCondition = CreateTutorialPartCompletedCondition("FirstBloodBriefing_StartBattle"),
            StepsConfig =
            {
                tapButtonStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Same shape again, in BattleList with button tag 4, and skipped on the same StartBattle
    /// completion.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBloodBriefing_SelectMission()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattleList);

        TutorialStepConfig tapButtonStep = CreateTapButtonStepCfg(4, TutorialLocationName.BattleList);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "FirstBloodBriefing_SelectMission",
            CanSkip = false,
            Priority = 170,
            StartCondition = locationCondition,
            SkipCondition = CreateTutorialPartCompletedCondition("FirstBloodBriefing_StartBattle"),
            StepsConfig =
            {
                tapButtonStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Briefing part for BattleDifficulty with button tag 21. Its priority of 165 sits between
    /// SelectMission (170) and StartBattle (160).
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBloodBriefing_SelectMissionDifficulty()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattleDifficulty);
        TutorialStepConfig tapButtonStep = CreateTapButtonStepCfg(21, TutorialLocationName.BattleDifficulty);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "FirstBloodBriefing_SelectMissionDifficulty",
            CanSkip = false,
            Priority = 165,
            StartCondition = locationCondition,
            SkipCondition = CreateTutorialPartCompletedCondition("FirstBloodBriefing_StartBattle"),
            StepsConfig =
            {
                tapButtonStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Final briefing part: one tap on button tag 1 in BattleMission, with no trailing
    /// CreateIncompletabelStepCfg step. Completing this part is what the skip conditions of the
    /// four earlier briefing parts check.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBloodBriefing_StartBattle()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattleMission);
        TutorialStepConfig tapButtonStep = CreateTapButtonStepCfg(1, TutorialLocationName.BattleMission);

        return new TutorialPartConfig
        {
            Name = "FirstBloodBriefing_StartBattle",
            CanSkip = false,
            Priority = 160,
            StartCondition = locationCondition,
            StepsConfig =
            {
                tapButtonStep
            }
        };
    }

    /// <summary>
    /// Shows the map exploration intro message in BattleMap and waits for a screen tap there.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstMapExploration_Intro()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattleMap);

        TutorialStepConfig tapScreenMessageStep = CreateTapScreenMessageStepCfg("TutorialMessage_FirstMapExploration_Intro",
            TutorialLocationName.BattleMap);

        return new TutorialPartConfig
        {
            Name = "FirstMapExploration_Intro",
            CanSkip = false,
            Priority = 150,
            StartCondition = locationCondition,
            StepsConfig =
            {
                tapScreenMessageStep
            }
        };
    }

    /// <summary>
    /// Two steps on the map. First it waits for ChangeTilesStateDoneButHeroNotPresent, accepted in
    /// BattleMap or BattleGather. Then it waits for a tap on the enemy person in BattleGather.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstMapExploration_FindOpponent()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattleMap);
        TutorialWaitUserAction waitUserAction = CreateTutorialWaitAction(
            TutorialWaitUserActionName.ChangeTilesStateDoneButHeroNotPresent,
            TutorialLocationName.BattleMap,
            TutorialLocationName.BattleGather);
        // Adds both thresholds, 9 for MinimumIncorrectMoveTilesCount and 12 for
        // MinimumCorrectMoveTilesCount, to this one wait action, so they travel with the first
        // step only.
        waitUserAction.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.MinimumIncorrectMoveTilesCount,
            ValueInteger = 9
        });
        waitUserAction.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.MinimumCorrectMoveTilesCount,
            ValueInteger = 12
        });
        // Built directly instead of through CreateNoParamsActionStepCfg because this wait action
        // carries parameters.
        TutorialStepConfig findOpponentStep = new TutorialStepConfig { WaitUserAction = waitUserAction };

        TutorialStepConfig tapEnemyHeroStep = CreateNoParamsActionStepCfg(TutorialWaitUserActionName.TapEnemyPerson,
            TutorialLocationName.BattleGather);

        return new TutorialPartConfig
        {
            Name = "FirstMapExploration_FindOpponent",
            CanSkip = false,
            Priority = 140,
            StartCondition = locationCondition,
            StepsConfig =
            {
                findOpponentStep,
                tapEnemyHeroStep
            }
        };
    }

    /// <summary>
    /// One tap on button tag 2 once the player is in BattlePreparation.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBattle_Start()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattlePreparation);

        TutorialStepConfig tapButtonStep = CreateTapButtonStepCfg(2, TutorialLocationName.BattlePreparation);

        return new TutorialPartConfig
        {
            Name = "FirstBattle_Start",
            CanSkip = false,
            Priority = 130,
            StartCondition = locationCondition,
            StepsConfig =
            {
                tapButtonStep
            }
        };
    }

    /// <summary>
    /// Healing intro message in BattlePreparation. It is gated by the same start condition as
    /// FirstHealing_Heal, so both become eligible under identical rules.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstHealing_Intro()
    {
        TutorialActionCondition locationCondition = GetFirstHealingStartCondition();

        TutorialStepConfig tapScreenMessageStep = CreateTapScreenMessageStepCfg("TutorialMessage_FirstHealing_Intro",
            TutorialLocationName.BattlePreparation);

        return new TutorialPartConfig
        {
            Name = "FirstHealing_Intro",
            CanSkip = false,
            Priority = 120,
            StartCondition = locationCondition,
            StepsConfig =
            {
                tapScreenMessageStep
            }
        };
    }

    /// <summary>
    /// Waits for the healing panel action in BattlePreparation or BattlePreparationAmmo. Then it
    /// waits for the begin-battle network command in BattlePreparationAmmo.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstHealing_Heal()
    {
        TutorialActionCondition locationCondition = GetFirstHealingStartCondition();

        TutorialStepConfig showHealPanelStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.RuntimeFirstHealingWaitPanelAppears,
            TutorialLocationName.BattlePreparation,
            TutorialLocationName.BattlePreparationAmmo);

        TutorialStepConfig startBattleStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.CommandNetworkBeginBattle,
            TutorialLocationName.BattlePreparationAmmo);

        return new TutorialPartConfig
        {
            Name = "FirstHealing_Heal",
            CanSkip = false,
            Priority = 110,
            StartCondition = locationCondition,
            StepsConfig =
            {
                showHealPanelStep,
                startBattleStep
            }
        };
    }

    /// <summary>
    /// Builds a new AND tree on each call: the BattlePreparation location condition plus one
    /// BattleStateCondition. The two healing parts therefore hold separate instances, and changing
    /// one part's tree cannot affect the other.
    /// </summary>
    private TutorialActionCondition GetFirstHealingStartCondition()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattlePreparation);
        // Parameters = { ... } also adds to a collection the condition already owns, so
        // TutorialActionCondition must create it.
        var isEquippedSoldierListNotEmptyCondition = new TutorialActionCondition
        {
            Name = TutorialConditionName.BattleStateCondition,
            Parameters =
            {
                new TutorialParameter
                {
                    // MaximumSquadHealthPercent 100 and HasEquippedSoldiers true sit in this
                    // single node, not as separate children of the AND.
                    Name = TutorialParameterName.MaximumSquadHealthPercent,
                    ValueInteger = 100
                },
                new TutorialParameter
                {
                    Name = TutorialParameterName.HasEquippedSoldiers,
                    ValueBoolean = true
                }
            }
        };

        // Passing false selects AndCondition, so the location condition and the battle-state
        // condition are both required.
        return CreateCombineCondition(false, locationCondition, isEquippedSoldierListNotEmptyCondition);
    }

    /// <summary>
    /// Tactics intro message in BattlePreparation, with IsActive set to false, so the filter in
    /// GetDebugTutorialParts would drop it.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBattleTactics_Intro()
    {
        TutorialActionCondition locationCondition = GetFirstBloodTargetsStartCondition();

        TutorialStepConfig tapScreenMessageStep = CreateTapScreenMessageStepCfg("TutorialMessage_FirstBattleTactics_Intro",
            TutorialLocationName.BattlePreparation);

        return new TutorialPartConfig
        {
            Name = "FirstBattleTactics_Intro",
            CanSkip = false,
            IsActive = false,
            Priority = 100,
            StartCondition = locationCondition,
            StepsConfig =
            {
                tapScreenMessageStep
            }
        };
    }

    /// <summary>
    /// Waits for selection of the battle soldier tagged 0 in BattlePreparation, then the trailing
    /// CreateIncompletabelStepCfg step. It skips once FirstBattleTactics_SetVictim is completed and
    /// is also set inactive.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBattleTactics_SelectAttacker()
    {
        TutorialActionCondition locationCondition = GetFirstBloodTargetsStartCondition();

        TutorialActionCondition skipCondition = CreateTutorialPartCompletedCondition("FirstBattleTactics_SetVictim");

        TutorialWaitUserAction waitUserAction = CreateTutorialWaitAction(
            TutorialWaitUserActionName.SelectBattleSoldier,
            TutorialLocationName.BattlePreparation);
        // TutorialSoldierTag 0 here and 1 in SetVictim let the same SelectBattleSoldier wait name
        // target different soldiers.
        waitUserAction.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.TutorialSoldierTag,
            ValueInteger = 0
        });
        TutorialStepConfig waitUnitTappedStep = new TutorialStepConfig { WaitUserAction = waitUserAction };

        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "FirstBattleTactics_SelectAttacker",
            CanSkip = false,
            IsActive = false,
            Priority = 90,
            StartCondition = locationCondition,
            SkipCondition = skipCondition,
            StepsConfig =
            {
                waitUnitTappedStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Selects the soldier tagged 1 on BattleField. Its priority of 95 falls between the tactics
    /// intro (100) and SelectAttacker (90). Set inactive like the other tactics parts.
    /// </summary>
    private TutorialPartConfig GetPartCfg_FirstBattleTactics_SetVictim()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattleField);

        TutorialWaitUserAction waitUserAction = CreateTutorialWaitAction(
            TutorialWaitUserActionName.SelectBattleSoldier,
            TutorialLocationName.BattleField);
        waitUserAction.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.TutorialSoldierTag,
            ValueInteger = 1
        });
        TutorialStepConfig waitUnitTappedStep = new TutorialStepConfig { WaitUserAction = waitUserAction };

        return new TutorialPartConfig
        {
            Name = "FirstBattleTactics_SetVictim",
            CanSkip = false,
            IsActive = false,
            Priority = 95,
            StartCondition = locationCondition,
            StepsConfig =
            {
                waitUnitTappedStep
            }
        };
    }

    /// <summary>
    /// AND of the BattlePreparation location and a BattleStateCondition that carries
    /// MinimumAllyHeroHealth 1.
    /// </summary>
    private TutorialActionCondition GetFirstBloodTargetsStartCondition()
    {
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(TutorialLocationName.BattlePreparation);
        var isSquadLeaderAlive = new TutorialActionCondition
        {
            Name = TutorialConditionName.BattleStateCondition,
            Parameters =
            {
                new TutorialParameter
                {
                    Name = TutorialParameterName.MinimumAllyHeroHealth,
                    ValueInteger = 1
                }
            }
        };

        return CreateCombineCondition(false, locationCondition, isSquadLeaderAlive);
    }

    /// <summary>
    /// Entry to the training chain: in the Hangar, it waits for SecondsPassed with counter 1 and
    /// then a tap on the training intro message. Start and skip conditions come from the shared
    /// training helpers, so all five training parts turn on and off together and differ only in the
    /// location they require.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Training_Intro()
    {
        TutorialStepConfig secondsPassedStep = CreateSecondsPassedStepCfg(1, TutorialLocationName.Hangar);
        TutorialStepConfig showTutorialMessageStep = CreateTapScreenMessageStepCfg("TutorialMessage_Training_Intro",
            TutorialLocationName.Hangar);

        return new TutorialPartConfig
        {
            Name = "Training_Intro",
            Priority = 60,
            StartCondition = GetTrainingPartsStartCondition(TutorialLocationName.Hangar),
            SkipCondition = GetTrainingPartsSkipCondition(),
            StepsConfig =
            {
                secondsPassedStep,
                showTutorialMessageStep
            }
        };
    }

    /// <summary>
    /// Waits for PlayerTapButtonIndexChanged in either Hangar or CharackteristicsAction, then the
    /// trailing CreateIncompletabelStepCfg step.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Training_SelectSoldier()
    {
        TutorialStepConfig selectSoldierStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.PlayerTapButtonIndexChanged,
            TutorialLocationName.Hangar,
            TutorialLocationName.CharackteristicsAction);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Training_SelectSoldier",
            Priority = 55,
            StartCondition = GetTrainingPartsStartCondition(TutorialLocationName.Hangar),
            SkipCondition = GetTrainingPartsSkipCondition(),
            StepsConfig =
            {
                selectSoldierStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// The wait accepts CharackteristicsAction or CharackteristicsEvolutionTraining, while the
    /// start condition requires CharackteristicsAction alone.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Training_OpenSoldierTrainingMenu()
    {
        TutorialStepConfig openTrainingMenuStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.OpenSoldierTrainingMenu,
            TutorialLocationName.CharackteristicsAction,
            TutorialLocationName.CharackteristicsEvolutionTraining);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Training_OpenSoldierTrainingMenu",
            Priority = 40,
            StartCondition = GetTrainingPartsStartCondition(TutorialLocationName.CharackteristicsAction),
            SkipCondition = GetTrainingPartsSkipCondition(),
            StepsConfig =
            {
                openTrainingMenuStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Requires CharackteristicsEvolutionTraining both to start and for its wait action.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Training_InitializeTraining()
    {
        TutorialStepConfig executeTrainingStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.InitializeSoldierTraining,
            TutorialLocationName.CharackteristicsEvolutionTraining);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Training_InitializeTraining",
            Priority = 45,
            StartCondition = GetTrainingPartsStartCondition(TutorialLocationName.CharackteristicsEvolutionTraining),
            SkipCondition = GetTrainingPartsSkipCondition(),
            StepsConfig =
            {
                executeTrainingStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// The only training part without a trailing CreateIncompletabelStepCfg step. Its name is the
    /// one GetTrainingPartsSkipCondition checks, so completing it makes the skip condition of every
    /// training part true.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Training_TrainSoldier()
    {
        TutorialStepConfig executeTrainingStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.TrainSoldier,
            TutorialLocationName.CharackteristicsEvolutionConfirm);

        return new TutorialPartConfig
        {
            Name = "Training_TrainSoldier",
            Priority = 50,
            StartCondition =
                GetTrainingPartsStartCondition(TutorialLocationName.CharackteristicsEvolutionConfirm),
            SkipCondition = GetTrainingPartsSkipCondition(),
            StepsConfig = { executeTrainingStep }
        };
    }

    /// <summary>
    /// OR of two conditions: the player state reports IsEvolutionCompleted, or the
    /// Training_TrainSoldier part is completed. Either one is enough; for example,
    /// IsEvolutionCompleted being true satisfies it even if Training_TrainSoldier was never
    /// completed.
    /// </summary>
    private TutorialActionCondition GetTrainingPartsSkipCondition()
    {
        var isFirstEvolutionCompleted = new TutorialActionCondition
        {
            Name = TutorialConditionName.PlayerStateCondition,
            Parameters =
            {
                new TutorialParameter
                {
                    Name = TutorialParameterName.IsEvolutionCompleted,
                    ValueBoolean = true
                }
            }
        };
        TutorialActionCondition trainSoldierCompletedCondition =
            CreateTutorialPartCompletedCondition("Training_TrainSoldier");

        // Passing true selects OrCondition.
        return CreateCombineCondition(true, isFirstEvolutionCompleted, trainSoldierCompletedCondition);
    }

    /// <summary>
    /// AND of a player-state check and the location passed in. The state node holds HasSoldiers
    /// true and MinimumSoftCurrency 500 as two parameters of one condition. Each call returns new
    /// objects, so no two parts share a condition instance.
    /// </summary>
    private TutorialActionCondition GetTrainingPartsStartCondition(TutorialLocationName requiredLocation)
    {
        TutorialActionCondition squadNotEmptyCondition = new TutorialActionCondition
        {
            Name = TutorialConditionName.PlayerStateCondition,
            Parameters =
            {
                new TutorialParameter
                {
                    Name = TutorialParameterName.HasSoldiers,
                    ValueBoolean = true
                },
                new TutorialParameter
                {
                    Name = TutorialParameterName.MinimumSoftCurrency,
                    ValueInteger = 500
                }
            }
        };
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(requiredLocation);
        return CreateCombineCondition(false, squadNotEmptyCondition, locationCondition);
    }

    /// <summary>
    /// Entry to the equipment chain, with the same pattern as Training_Intro but using the
    /// equipment start and skip helpers.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Equipment_Intro()
    {
        TutorialStepConfig secondsPassedStep = CreateSecondsPassedStepCfg(1, TutorialLocationName.Hangar);
        TutorialStepConfig tapScreenMessageStep = CreateTapScreenMessageStepCfg("TutorialMessage_Equipment_Intro",
            TutorialLocationName.Hangar);

        return new TutorialPartConfig
        {
            Name = "Equipment_Intro",
            StartCondition = GetEquipmentPartsStartCondition(TutorialLocationName.Hangar),
            SkipCondition = GetEquipmentPartsSkipCondition(),
            Priority = 30,
            StepsConfig =
            {
                secondsPassedStep,
                tapScreenMessageStep
            }
        };
    }

    /// <summary>
    /// Uses the same wait as Training_SelectSoldier. The two chains differ only in their start and
    /// skip conditions and priorities.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Equipment_SelectSoldier()
    {
        TutorialStepConfig selectSoldierStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.PlayerTapButtonIndexChanged,
            TutorialLocationName.Hangar,
            TutorialLocationName.CharackteristicsAction);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Equipment_SelectSoldier",
            StartCondition = GetEquipmentPartsStartCondition(TutorialLocationName.Hangar),
            SkipCondition = GetEquipmentPartsSkipCondition(),
            Priority = 29,
            StepsConfig = { selectSoldierStep, incompletableStep }
        };
    }

    /// <summary>
    /// Waits for OpenSoldierEquipmentMenu in CharackteristicsAction or
    /// CharackteristicsEquipmentSoldier.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Equipment_OpenSoldierEquipmentMenu()
    {
        TutorialStepConfig openEquipmentMenuStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.OpenSoldierEquipmentMenu,
            TutorialLocationName.CharackteristicsAction,
            TutorialLocationName.CharackteristicsEquipmentSoldier);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Equipment_OpenSoldierEquipmentMenu",
            StartCondition = GetEquipmentPartsStartCondition(TutorialLocationName.CharackteristicsAction),
            SkipCondition = GetEquipmentPartsSkipCondition(),
            Priority = 25,
            StepsConfig =
            {
                openEquipmentMenuStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Waits for OpenEquipmentInventory in CharackteristicsEquipmentSoldier or
    /// CharackteristicsEquipmentSoldierCategory.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Equipment_OpenInventory()
    {
        TutorialStepConfig openInventoryMenuStep = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.OpenEquipmentInventory,
            TutorialLocationName.CharackteristicsEquipmentSoldier,
            TutorialLocationName.CharackteristicsEquipmentSoldierCategory);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Equipment_OpenInventory",
            StartCondition = GetEquipmentPartsStartCondition(TutorialLocationName.CharackteristicsEquipmentSoldier),
            SkipCondition = GetEquipmentPartsSkipCondition(),
            Priority = 26,
            StepsConfig =
            {
                openInventoryMenuStep,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Waits for SelectEquipment in the soldier category screen or the inventory screen.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Equipment_SelectEquipment()
    {
        TutorialStepConfig selectEquipment = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.SelectEquipment,
            TutorialLocationName.CharackteristicsEquipmentSoldierCategory,
            TutorialLocationName.CharackteristicsEquipmentInventory);
        TutorialStepConfig incompletableStep = CreateIncompletabelStepCfg();

        return new TutorialPartConfig
        {
            Name = "Equipment_SelectEquipment",
            StartCondition =
                GetEquipmentPartsStartCondition(TutorialLocationName.CharackteristicsEquipmentSoldierCategory),
            SkipCondition = GetEquipmentPartsSkipCondition(),
            Priority = 28,
            StepsConfig =
            {
                selectEquipment,
                incompletableStep
            }
        };
    }

    /// <summary>
    /// Final equipment part, without a trailing step. Its name is the one
    /// GetEquipmentPartsSkipCondition checks.
    /// </summary>
    private TutorialPartConfig GetPartCfg_Equipment_SetEquipment()
    {
        TutorialStepConfig setEquipment = CreateNoParamsActionStepCfg(
            TutorialWaitUserActionName.SetEquipment,
            TutorialLocationName.CharackteristicsEquipmentInventory);

        return new TutorialPartConfig
        {
            Name = "Equipment_SetEquipment",
            StartCondition = GetEquipmentPartsStartCondition(TutorialLocationName.CharackteristicsEquipmentInventory),
            SkipCondition = GetEquipmentPartsSkipCondition(),
            Priority = 27,
            StepsConfig = { setEquipment }
        };
    }

    /// <summary>
    /// OR condition: true when the player state reports IsFirstSoldierEquipped, or when
    /// Equipment_SetEquipment is completed.
    /// </summary>
    private TutorialActionCondition GetEquipmentPartsSkipCondition()
    {
        TutorialActionCondition soldierIsEquippedCondition = new TutorialActionCondition
        {
            Name = TutorialConditionName.PlayerStateCondition,
            Parameters =
            {
                new TutorialParameter
                {
                    Name = TutorialParameterName.IsFirstSoldierEquipped,
                    ValueBoolean = true
                }
            }
        };

        TutorialActionCondition setEquipmentPartCompletedCondition =
            CreateTutorialPartCompletedCondition("Equipment_SetEquipment");

        return CreateCombineCondition(true, soldierIsEquippedCondition,
            setEquipmentPartCompletedCondition);
    }

    /// <summary>
    /// AND of HasUnequippedItems true and the given location, rebuilt on each call.
    /// </summary>
    private TutorialActionCondition GetEquipmentPartsStartCondition(TutorialLocationName requiredLocation)
    {
        TutorialActionCondition equipmentIsNotEmpty = new TutorialActionCondition
        {
            Name = TutorialConditionName.PlayerStateCondition,
            Parameters =
            {
                new TutorialParameter
                {
                    Name = TutorialParameterName.HasUnequippedItems,
                    ValueBoolean = true
                }
            }
        };
        TutorialActionCondition locationCondition = CreateTutorialLocaitonCondition(requiredLocation);
        return CreateCombineCondition(false, equipmentIsNotEmpty, locationCondition);
    }

    /// <summary>
    /// Starts on ResultsScreen with a tap on button tag 26, then a congratulation message that
    /// waits for a screen tap. Both steps accept ResultsScreen or BattleMap.
    /// </summary>
    private TutorialPartConfig GetPartCfg_MissionCompletionCongrats()
    {
        TutorialStepConfig goToMissionsButtonStep = CreateTapButtonStepCfg(26, TutorialLocationName.ResultsScreen,
            TutorialLocationName.BattleMap);
        TutorialStepConfig tapScreenCongratsMessageStep = CreateTapScreenMessageStepCfg(
            "TutorialMessage_MissionCompletionCongrats",
            TutorialLocationName.ResultsScreen, TutorialLocationName.BattleMap);

        // This part and MissionFullExplorationCongrats name each other in their skip conditions,
        // so once either is completed, the other's skip condition holds.
        return new TutorialPartConfig
        {
            Name = "MissionCompletionCongrats",
            CanSkip = false,
            Priority = 20,
            StartCondition = CreateTutorialLocaitonCondition(TutorialLocationName.ResultsScreen),
            SkipCondition = CreateTutorialPartCompletedCondition("MissionFullExplorationCongrats"),
            StepsConfig =
            {
                goToMissionsButtonStep,
                tapScreenCongratsMessageStep
            }
        };
    }

    /// <summary>
    /// One tap on button tag 26 on WinScreen. Its priority of 30 equals that of Equipment_Intro.
    /// </summary>
    private TutorialPartConfig GetPartCfg_MissionFullExplorationCongrats()
    {
        TutorialStepConfig toMissionsButtonStep = CreateTapButtonStepCfg(26, TutorialLocationName.WinScreen);

        return new TutorialPartConfig
        {
            Name = "MissionFullExplorationCongrats",
            CanSkip = false,
            Priority = 30,
            StartCondition = CreateTutorialLocaitonCondition(TutorialLocationName.WinScreen),
            SkipCondition = CreateTutorialPartCompletedCondition("MissionCompletionCongrats"),
            StepsConfig = { toMissionsButtonStep }
        };
    }

    /// <summary>
    /// Wraps a SecondsPassed wait whose CounterValue parameter holds the given count. Called with
    /// no locations, the wait has an empty location collection.
    /// </summary>
    private TutorialStepConfig CreateSecondsPassedStepCfg(int seconds, params TutorialLocationName[] requiredLocations)
    {
        var waitUserAction = CreateTutorialWaitAction(TutorialWaitUserActionName.SecondsPassed,
            requiredLocations);
        waitUserAction.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.CounterValue,
            ValueInteger = seconds
        });
        return new TutorialStepConfig
        {
            WaitUserAction = waitUserAction
        };
    }

    /// <summary>
    /// The only step builder that sets a Message. The key is passed unchanged to
    /// TutorialTextMessage, and the step waits for TapScreen in any of the listed locations.
    /// </summary>
    private TutorialStepConfig CreateTapScreenMessageStepCfg(string messageKey,
        params TutorialLocationName[] requiredLocations)
    {
        return new TutorialStepConfig
        {
            Message = new TutorialTextMessage(messageKey),
            WaitUserAction = CreateTutorialWaitAction(TutorialWaitUserActionName.TapScreen,
                requiredLocations)
        };
    }

    /// <summary>
    /// ClickButton wait with the tag stored as an integer ButtonTag parameter; for example, tag 26
    /// is used by both congratulation parts.
    /// </summary>
    private TutorialStepConfig CreateTapButtonStepCfg(int buttonTag, params TutorialLocationName[] requiredLocations)
    {
        var waitUserAction = CreateTutorialWaitAction(TutorialWaitUserActionName.ClickButton,
            requiredLocations);
        waitUserAction.Parameters.Add(new TutorialParameter { Name = TutorialParameterName.ButtonTag, ValueInteger = buttonTag });
        return new TutorialStepConfig { WaitUserAction = waitUserAction };
    }

    /// <summary>
    /// Always a CommandNetworkClientVersion wait with no required locations. It is appended as the
    /// last step of parts whose real action comes first.
    /// </summary>
    private TutorialStepConfig CreateIncompletabelStepCfg()
    {
        return CreateNoParamsActionStepCfg(TutorialWaitUserActionName.CommandNetworkClientVersion);
    }

    /// <summary>
    /// Step whose wait action has only a name and locations, with no TutorialParameter entries.
    /// </summary>
    private TutorialStepConfig CreateNoParamsActionStepCfg(TutorialWaitUserActionName waitName, params TutorialLocationName[] requiredLocations)
    {
        return new TutorialStepConfig
        {
            WaitUserAction = CreateTutorialWaitAction(waitName, requiredLocations)
        };
    }

    /// <summary>
    /// Passes each location to RequiredLocationsUnion.Add in argument order; zero arguments leave
    /// it empty. The collection must already exist on TutorialWaitUserAction, because this code
    /// adds to it without creating it.
    /// </summary>
    private TutorialWaitUserAction CreateTutorialWaitAction(TutorialWaitUserActionName waitName, params TutorialLocationName[] requiredLocations)
    {
        var result = new TutorialWaitUserAction { Name = waitName };
        foreach (var loc in requiredLocations)
        {
            result.RequiredLocationsUnion.Add(loc);
        }
        return result;
    }

    /// <summary>
    /// Stores the location as its underlying integer in ValueInteger through the (int) cast, not as
    /// the enum itself.
    /// </summary>
    private TutorialActionCondition CreateTutorialLocaitonCondition(TutorialLocationName location)
    {
        var result = new TutorialActionCondition { Name = TutorialConditionName.TutorialLocationCondition };
        result.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.TutorialLocationName,
            ValueInteger = (int)location
        });
        return result;
    }

    /// <summary>
    /// Builds a TutorialPartCondition with IsTutorialPartCompleted true and the part name as a
    /// string. The name must equal a part's Name exactly to refer to it, because nothing here
    /// checks it against the defined parts.
    /// </summary>
    private TutorialActionCondition CreateTutorialPartCompletedCondition(string partName)
    {
        var result = new TutorialActionCondition { Name = TutorialConditionName.TutorialPartCondition };
        result.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.IsTutorialPartCompleted,
            ValueBoolean = true
        });
        result.Parameters.Add(new TutorialParameter
        {
            Name = TutorialParameterName.TutorialPartName,
            ValueString = partName
        });
        return result;
    }

    /// <summary>
    /// isUnion picks OrCondition when true and AndCondition when false. Children are added in
    /// argument order, and with no children the node is returned empty.
    /// </summary>
    private TutorialActionCondition CreateCombineCondition(bool isUnion, params TutorialActionCondition[] innerConditions)
    {
        var result = new TutorialActionCondition
        {
            Name = isUnion ? TutorialConditionName.OrCondition : TutorialConditionName.AndCondition
        };
        foreach (var cond in innerConditions)
        {
            result.InnerConditions.Add(cond);
        }
        return result;
    }
}
