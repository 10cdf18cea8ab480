/*
 * Turns tutorial wait-step data into WaitUserAction objects. The public CreateWaitUserAction first
 * gets a pointer from the pointer factory and a required location from the locations factory,
 * built from the data's RequiredLocationsUnion names. It then dispatches on data.Name to a
 * concrete action. Many cases look up a second location by a fixed or configured name and wrap it
 * in WaitLocation together with the required location. Others read integer or string parameters
 * from the data. An unknown name logs an error and returns a base WaitUserAction rather than
 * throwing.
 */
namespace Tutorial
{
    public sealed class WaitUserActionsFactory : IWaitUserActionsFactory
    {
        private readonly ITutorialActionPointersFactory actionPointersFactory;

        private readonly ITutorialScreen tutorialScreen;

        /// <summary>
        /// Used both for each action's required location and, in the location-based cases, for the
        /// target location. With TutorialLocationsFactory, repeated names return one cached
        /// instance.
        /// </summary>
        private readonly ITutorialLocationsFactory locationsFactory;

        public WaitUserActionsFactory(
            ITutorialActionPointersFactory actionPointersFactory,  
            ITutorialScreen tutorialScreen,
            ITutorialLocationsFactory locationsFactory)
        {
            this.tutorialScreen = tutorialScreen;
            this.actionPointersFactory = actionPointersFactory;
            this.locationsFactory = locationsFactory;
        }

        public WaitUserAction CreateWaitUserAction(ITutorialWaitUserActionData data)
        {
            ITutorialActionPointer pointer = this.actionPointersFactory.CreatePointer(data);
            // Every name in RequiredLocationsUnion is resolved on its own and the results are
            // combined in Union mode; for example, ["BattleSetup", "MissionMapScreen"] gives a
            // container holding those two named locations.
            TutorialLocation requiredLocation = this.locationsFactory.CreateLocation(data.RequiredLocationsUnion,
                LocationsCombineMode.Union);
            return this.CreateWaitUserAction(pointer, requiredLocation, data);
        }

        private WaitUserAction CreateWaitUserAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialWaitUserActionData data)
        {
            // GetType is called on the pointer, so a null pointer from the pointer factory throws
            // here before any action is built.
            Logger.Log($"Create user action {data.Name} with required location {requiredLocation} and pointer {actionPointer.GetType().Name}", "TUTORIAL");

            // Names are matched as exact, case-sensitive strings, so a misspelt name reaches the
            // default branch.
            switch (data.Name)
            {
                case "TapScreen":
                    // This is the only case that passes the tutorial screen on to the action it
                    // creates.
                    return new WaitTap(actionPointer, requiredLocation, this.tutorialScreen);

                case "ClickButton":
                    return CreateWaitButtonClickAction(actionPointer, requiredLocation, data);

                case "VisitLocation":
                    return CreateWaitLocationAction(actionPointer, requiredLocation, data);

                case "InteractWithObject":
                    return CreateWaitObjectInteractionAction(actionPointer, requiredLocation, data);

                case "SecondsPassed":
                    return CreateWaitSecondsPassedAction(actionPointer, requiredLocation, data);

                case "IncompletableInstantlyFailedAction":
                    // Like several cases below, this one reads nothing from the data apart from
                    // its name.
                    return new IncompletableInstantlyFailedAction(actionPointer, requiredLocation);

                case "HealBattleSoldier":
                    return CreateWaitBattleSoldierHealAction(actionPointer, requiredLocation);

                case "ReanimateBattleSoldier":
                    return new WaitBattleSoldierReanimation(actionPointer, requiredLocation);

                case "SetBattleAirStrikeTarget":
                    return new WaitBattleAirStrikeTargetSet(actionPointer, requiredLocation);

                case "SelectBattleSoldier":
                    return CreateWaitBattleSoldierSelectAction(actionPointer, requiredLocation, data);

                case "MapExplorationStart":
                    return CreateWaitMapExplorationStartAction(actionPointer, requiredLocation);

                case "MapOpponentEncounter":
                    return CreateWaitMapOpponentEncounterAction(actionPointer, requiredLocation);

                case "SelectReserveSoldier":
                    return CreateWaitSelectReserveSoldierAction(actionPointer, requiredLocation);

                case "OpenSoldierTrainingMenu":
                    return CreateWaitOpenSoldierTrainingMenuAction(actionPointer, requiredLocation);

                case "InitializeSoldierTraining":
                    return CreateWaitInitializeSoldierTrainingAction(actionPointer, requiredLocation);

                case "TrainSoldier":
                    return CreateWaitTrainSoldierAction(actionPointer, requiredLocation);

                case "OpenSoldierEquipmentMenu":
                    return CreateWaitOpenSoldierEquipmentMenuAction(actionPointer, requiredLocation);

                case "OpenEquipmentInventory":
                    return CreateWaitOpenEquipmentInventoryAction(actionPointer, requiredLocation);

                case "SelectEquipment":
                    return CreateWaitSelectEquipmentAction(actionPointer, requiredLocation);

                case "SetEquipment":
                    return CreateWaitSetEquipmentAction(actionPointer, requiredLocation);

                case "OpenBattleSoldierContextMenu":
                    return CreateOpenBattleSoldierContextMenuAction(actionPointer, requiredLocation);

                // The fallback still carries the pointer and the required location, so a bad name
                // produces a base WaitUserAction and an error under TUTORIAL.
                default:
                    Logger.LogError($"There is no WaitUserAction with Id {data.Name}", "TUTORIAL");
                    return new WaitUserAction(actionPointer, requiredLocation);
            }
        }

        private static WaitUserAction CreateWaitBattleSoldierSelectAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialWaitUserActionData data)
        {
            // The BattleCamp integer is cast directly to Camp. C# enum casts do not check the
            // range, so an unlisted number passes through as an undefined camp value.
            Dranera.Troopers.Common.Simulation.Camp camp = (Dranera.Troopers.Common.Simulation.Camp) data.GetIntegerParameter("BattleCamp");
            return new WaitBattleSoldierSelected(actionPointer, requiredLocation, camp);
        }

        private static WaitUserAction CreateWaitSecondsPassedAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialWaitUserActionData data)
        {
            // The parameter is read as an integer and widened to float, so SecondsPassed 3 passes
            // 3.0f to WaitTime. Fractional seconds cannot be configured.
            float time = data.GetIntegerParameter("SecondsPassed");
            return new WaitTime(actionPointer, requiredLocation, time);
        }

        private static WaitUserAction CreateWaitBattleSoldierHealAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // The heal step reads nothing from the data: the tag is fixed to the soldier action
            // context menu and the item to the healing item name.
            return new WaitBattleSoldierConsumableUse(actionPointer, requiredLocation, GameObjectTagName.BattleSoldierActionContextMenu, HealingsInventoryAction.HealingItemName);
        }

        private static WaitUserAction CreateWaitObjectInteractionAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialWaitUserActionData data)
        {
            // ObjectTag is stored as an integer and cast to GameObjectTagName without any range
            // check.
            GameObjectTagName tag = (GameObjectTagName) data.GetIntegerParameter("ObjectTag");
            return new WaitObjectInteraction(actionPointer, requiredLocation, tag);
        }

        private static WaitUserAction CreateWaitButtonClickAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialWaitUserActionData data)
        {
            // This uses the same unchecked integer-to-tag cast as object interaction, reading the
            // ButtonTag parameter.
            GameObjectTagName tag = (GameObjectTagName) data.GetIntegerParameter("ButtonTag");
            return new WaitButtonClick(actionPointer, requiredLocation, tag);
        }

        private WaitUserAction CreateWaitLocationAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation, ITutorialWaitUserActionData data)
        {
            // The target name comes from the TutorialLocationName string parameter. With
            // TutorialLocationsFactory, an unknown name gives an empty fallback location and
            // logged errors instead of an exception.
            var locationName = data.GetStringParameter("TutorialLocationName");
            TutorialLocation location = this.locationsFactory.CreateLocation(locationName);
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitMapExplorationStartAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // Exploration start is expressed as reaching MissionMapMovingAcross, which the
            // locations factory builds from the mission map screen check plus the
            // exploration-in-progress check.
            TutorialLocation location = this.locationsFactory.CreateLocation("MissionMapMovingAcross");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitMapOpponentEncounterAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // The mission map screen tag is fixed here instead of being read from the data.
            return new WaitMissionMapOpponentEncounter(actionPointer, requiredLocation, GameObjectTagName.MissionMapScreen);
        }

        private WaitUserAction CreateWaitSelectReserveSoldierAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // Selecting a reserve soldier is detected by the soldier preview screen becoming the
            // current location.
            TutorialLocation location = this.locationsFactory.CreateLocation("PlayerSoldierPreviewScreen");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitOpenSoldierTrainingMenuAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // The training menu is the soldier preview screen with its Training tab, as the
            // locations factory composes it.
            TutorialLocation location = this.locationsFactory.CreateLocation("SoldierTrainingMenu");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitInitializeSoldierTrainingAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // Adds a training-initialized check on top of the training-menu conditions.
            TutorialLocation location = this.locationsFactory.CreateLocation("SoldierTrainingInitialized");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitTrainSoldierAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // The army is read from the global game context each time this action is created, not
            // once for the whole factory.
            return new WaitTrainSoldierAction(actionPointer, requiredLocation, GameContext.Game.Player.Army);
        }

        private WaitUserAction CreateWaitOpenSoldierEquipmentMenuAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // This is the Equipment tab of the soldier preview screen.
            TutorialLocation location = this.locationsFactory.CreateLocation("SoldierEquipmentMenu");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitOpenEquipmentInventoryAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // The Equipment tab condition plus the workshop inventory being visible.
            TutorialLocation location = this.locationsFactory.CreateLocation("EquipmentInventory");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitSelectEquipmentAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // Selecting equipment is detected by the equipment info popup being active.
            TutorialLocation location = this.locationsFactory.CreateLocation("EquipmentInfo");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }

        private WaitUserAction CreateWaitSetEquipmentAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // Unlike ClickButton, the button tag here is fixed rather than read from the data.
            return new WaitButtonClick(actionPointer, requiredLocation, GameObjectTagName.SetEquipmentButton);
        }

        private WaitUserAction CreateOpenBattleSoldierContextMenuAction(ITutorialActionPointer actionPointer, TutorialLocation requiredLocation)
        {
            // Composed from the battle setup view being visible and the soldier context menu being
            // completely visible.
            TutorialLocation location = this.locationsFactory.CreateLocation("BattleSoldierContextMenu");
            return new WaitLocation(actionPointer, requiredLocation, location);
        }
    }
}
