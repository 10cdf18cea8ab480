/*
 * Declares the enumerations used by configuration data: soldier roll chances and, for the tutorial
 * system, condition kinds, screen locations, parameter names and awaited user actions. Every
 * member has an explicit integer, so the number, not the position in the declaration, sets each
 * value. Renumbering a member changes what any integer already stored for it means.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    /// <summary>
    /// Guaranteed is 0, so an unset SoldierRollChance reads as Guaranteed.
    /// </summary>
    public enum SoldierRollChance
    {
        Guaranteed = 0,

        Increased = 1,

        Rare = 2
    }

    /// <summary>
    /// Values run without gaps from 0 to 8. AlwaysFalseCondition is 0 and so is also the default
    /// value.
    /// </summary>
    public enum TutorialConditionName
    {
        AlwaysFalseCondition = 0,

        AndCondition = 1,

        OrCondition = 2,

        TutorialPartCondition = 3,

        TutorialLocationCondition = 4,

        ArmyStateCondition = 5,

        PlayerStateCondition = 6,

        BattleStateCondition = 7,

        MissionStateCondition = 8
    }

    /// <summary>
    /// Numbering runs without gaps from 0 to 37, so a new location can take 38 without colliding
    /// with an existing member.
    /// </summary>
    public enum TutorialLocationName
    {
        BaseOverviewScreen = 0,

        PveCampaignSelectScreen = 1,

        PveMissionSelectScreen = 2,

        FightingSquadPreviewScreen = 3,

        BattleSetupScreen = 4,

        MissionMapScreen = 5,

        MissionMapReady = 6,

        MissionMapMovingAcross = 7,

        PlayerSoldierPreviewScreen = 8,

        SoldierTrainingMenu = 9,

        SoldierTrainingInitialized = 10,

        SoldierEquipmentMenu = 11,

        EquipmentInventory = 12,

        EquipmentInfo = 13,

        PveMissionSelectScreenEasyDifficulty = 14,

        SoldierSelected = 15,

        BattleSetup = 16,

        BattleSoldierContextMenu = 17,

        MissionCompletionRewardPopup = 18,

        MissionExplorationRewardPopup = 19,

        Battle = 20,
        BattleDifficulty = 21,
        BattleField = 22,
        BattleGather = 23,
        BattleList = 24,
        BattleMap = 25,
        BattleMission = 26,
        BattlePreparation = 27,
        BattlePreparationAmmo = 28,
        CharackteristicsAction = 29,
        CharackteristicsEquipmentInventory = 30,
        CharackteristicsEquipmentSoldier = 31,
        CharackteristicsEquipmentSoldierCategory = 32,
        CharackteristicsEvolutionConfirm = 33,
        CharackteristicsEvolutionTraining = 34,
        Hangar = 35,
        ResultsScreen = 36,
        WinScreen = 37
    }

    /// <summary>
    /// Values run without gaps from 0 to 33.
    /// </summary>
    public enum TutorialParameterName
    {
        SoldiersNotLessThan = 0,

        ButtonTag = 1,

        ObjectTag = 2,

        /// <summary>
        /// This member has the same identifier as the TutorialLocationName enum, so outside this
        /// enum it must be written as TutorialParameterName.TutorialLocationName.
        /// </summary>
        TutorialLocationName = 3,

        IsTutorialPartCompleted = 4,

        TutorialPartName = 5,

        BattleCamp = 6,

        CashNotLessThan = 7,

        HasAirstrikes = 8,

        HasResurrections = 9,

        HasHealings = 10,

        HasDeadMissionSoldiers = 11,

        SoldierHealthLessThanPercents = 12,

        /// <summary>
        /// TutorialWaitUserActionName also has a SecondsPassed member, but its value is 4, not 13,
        /// so the numbers of the two enums don't line up and can't be cast across.
        /// </summary>
        SecondsPassed = 13,

        MapXCoordinate = 14,

        MapYCoordinate = 15,

        HasTrainedSoldiers = 16,

        HasTrainingBadges = 17,

        HasEquipment = 18,

        HasDressedSoldiers = 19,

        OpponentsMoreThan = 20,

        BattleConsumablesNeedAvailable = 21,

        CounterValue = 22,
        HasEquippedSoldiers = 23,
        HasSoldiers = 24,
        HasUnequippedItems = 25,
        IsEvolutionCompleted = 26,
        IsFirstSoldierEquipped = 27,
        MaximumSquadHealthPercent = 28,
        MinimumAllyHeroHealth = 29,
        MinimumCorrectMoveTilesCount = 30,
        MinimumIncorrectMoveTilesCount = 31,
        MinimumSoftCurrency = 32,
        TutorialSoldierTag = 33
    }

    /// <summary>
    /// Values skip 6 through 9: members run 0 to 5 and then 10 to 30, so casting 6, 7, 8 or 9 gives
    /// a value that has no name.
    /// </summary>
    public enum TutorialWaitUserActionName
    {
        TapScreen = 0,

        ClickButton = 1,

        VisitLocation = 2,

        InteractWithObject = 3,

        SecondsPassed = 4,

        IncompletableInstantlyFailedAction = 5,

        SetBattleAirStrikeTarget = 10,

        SelectBattleSoldier = 11,

        HealBattleSoldier = 12,

        ReanimateBattleSoldier = 13,

        MapExplorationStart = 14,

        MapOpponentEncounter = 15,

        SelectReserveSoldier = 16,

        OpenSoldierTrainingMenu = 17,

        InitializeSoldierTraining = 18,

        TrainSoldier = 19,

        OpenSoldierEquipmentMenu = 20,

        OpenEquipmentInventory = 21,

        SelectEquipment = 22,

        SetEquipment = 23,

        OpenBattleSoldierContextMenu = 24,

        ChangeTilesStateDoneButHeroNotPresent = 25,
        CommandNetworkBeginBattle = 26,
        CommandNetworkClientVersion = 27,
        PlayerTapButtonIndexChanged = 28,
        RuntimeFirstHealingWaitPanelAppears = 29,
        TapEnemyPerson = 30
    }
}
