/*
 * Turns a tutorial wait-user-action into the pointer that shows the player where to act, choosing
 * by the action's Name string. Some cases read integer parameters from the action data and cast
 * them to tag or camp enums. Others pass a fixed tag to the generic
 * TutorialActionTargetHighlightPointer. A few build dedicated pointers for map tiles, reserve and
 * battle soldiers, training and equipment. Actions needing no guidance get a NoActionPointer. An
 * unknown name gets one too, but a warning is logged, so callers always receive a non-null
 * pointer.
 */
#region

using Dranera.Architecture.Trace;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Scripting;

#endregion

namespace Tutorial
{
    public sealed class TutorialActionPointersFactory : ITutorialActionPointersFactory
    {
        public ITutorialActionPointer CreatePointer(ITutorialWaitUserActionData waitActionData)
        {
            // A C# switch on a string is an exact, case-sensitive match, so names in the data must
            // match these literals exactly.
            switch (waitActionData.Name)
            {
                case "MapExplorationStart":
                    return CreateMapTileClickPointer(waitActionData);
                case "ClickButton":
                    return CreateButtonClickPointer(waitActionData);
                case "InteractWithObject":
                    return CreateInteractionWithObjectPointer(waitActionData);
                case "SelectReserveSoldier":
                    return CreateReserveSoldierInteractionPointer();
                case "SelectBattleSoldier":
                    return CreateBattleSoldierInteractionPointer(waitActionData);
                case "InitializeSoldierTraining":
                    return CreateInitializeSoldierTrainingPointer();
                case "TrainSoldier":
                    return CreateTrainSoldierPointer();
                case "OpenSoldierTrainingMenu":
                    return CreateOpenSoldierTrainingMenuPointer();
                case "OpenSoldierEquipmentMenu":
                    return CreateOpenSoldierEquipmentMenuPointer();
                case "OpenEquipmentInventory":
                    return CreateOpenEquipmentInventoryPointer();
                case "SelectEquipment":
                    return CreateSelectEquipmentPointer();
                case "SetEquipment":
                    return CreateSetEquipmentPointer();
                case "OpenBattleSoldierContextMenu":
                    return CreateOpenBattleSoldierContextMenuPointer();
                case "HealBattleSoldier":
                    return CreateHealBattleSoldierPointer();
                // Listing these names gives them a NoActionPointer without the warning that the
                // default branch logs.
                case "SecondsPassed":
                case "TapScreen":
                case "IncompletableInstantlyFailedAction":
                case "MapOpponentEncounter":
                    return new NoActionPointer();
                default:
                    // An unrecognised name still yields a pointer rather than null; only the log
                    // under the UNGROUPED group shows that the name is missing.
                    Logger.LogWarning(string.Format("No action pointer created for tutorial wait action {0}. Absence of action pointer should be specified explicitly.", waitActionData.Name), "UNGROUPED");
                    return new NoActionPointer();
            }
        }

        private ITutorialActionPointer CreateInteractionWithObjectPointer(ITutorialWaitUserActionData waitActionData)
        {
            // The integer is cast straight to the tag enum, and C# does not check that the value
            // is a defined member.
            GameObjectTagName tag = (GameObjectTagName)waitActionData.GetIntegerParameter("ObjectTag");

            return new TutorialActionTargetHighlightPointer(tag);
        }

        private ITutorialActionPointer CreateButtonClickPointer(ITutorialWaitUserActionData waitActionData)
        {
            // Built the same way as the object pointer, differing only in the parameter key it
            // reads.
            GameObjectTagName tag = (GameObjectTagName)waitActionData.GetIntegerParameter("ButtonTag");

            return new TutorialActionTargetHighlightPointer(tag);
        }

        private ITutorialActionPointer CreateMapTileClickPointer(ITutorialWaitUserActionData waitActionData)
        {
            // Both coordinates are passed on unchecked, together with the fixed explorable mission
            // map tag.
            int x = waitActionData.GetIntegerParameter("MapXCoordinate");
            int y = waitActionData.GetIntegerParameter("MapYCoordinate");

            return new MissionMapTilePressTutorialPointer(GameObjectTagName.ExplorableMissionMap, x, y);
        }

        private ITutorialActionPointer CreateReserveSoldierInteractionPointer()
        {
            // Needs no action data, because the reserve disposition tag is fixed.
            return new ReserveSoldierInteractionPointer(GameObjectTagName.PlayerReserveSoldiersDisposition);
        }

        private ITutorialActionPointer CreateBattleSoldierInteractionPointer(ITutorialWaitUserActionData waitActionData)
        {
            // This cast is unchecked as well. Attacker gets the same
            // PlayerBattleSoldierInteractionPointer that OpenBattleSoldierContextMenu builds, and
            // any other camp value falls through to BattleSoldierInteractionPointer for that camp.
            var camp = (Dranera.Troopers.Common.Simulation.Camp)waitActionData.GetIntegerParameter("BattleCamp");

            if (camp == Camp.Attacker)
            {
                return new PlayerBattleSoldierInteractionPointer(new ResourcesHelper(false, false), GameObjectTagName.BattleSoldierActionContextMenu);
            }

            return new BattleSoldierInteractionPointer(camp, new ResourcesHelper(false, false));
        }

        private ITutorialActionPointer CreateOpenBattleSoldierContextMenuPointer()
        {
            return new PlayerBattleSoldierInteractionPointer(new ResourcesHelper(false, false), GameObjectTagName.BattleSoldierActionContextMenu);
        }

        private ITutorialActionPointer CreateHealBattleSoldierPointer()
        {
            // Points at the consumable named by HealingsInventoryAction.HealingItemName inside the
            // battle soldier context menu.
            return new BattleSoldierActionContextMenuConsumablePointer(GameObjectTagName.BattleSoldierActionContextMenu, HealingsInventoryAction.HealingItemName);
        }

        private ITutorialActionPointer CreateOpenSoldierTrainingMenuPointer()
        {
            return new TutorialActionTargetHighlightPointer(GameObjectTagName.PlayerSoldierTrainingMenuButton);
        }

        private ITutorialActionPointer CreateInitializeSoldierTrainingPointer()
        {
            // The player is read from the global GameContext at creation time, not from the action
            // data.
            return new InitializeSoldierTrainingPointer(GameContext.Game.Player, GameObjectTagName.SoldierTrainingView);
        }

        private ITutorialActionPointer CreateTrainSoldierPointer()
        {
            return new TutorialActionTargetHighlightPointer(GameObjectTagName.PlayerSoldierTrainButton);
        }

        private ITutorialActionPointer CreateOpenSoldierEquipmentMenuPointer()
        {
            return new TutorialActionTargetHighlightPointer(GameObjectTagName.PlayerSoldierEquipmentMenuButton);
        }

        private ITutorialActionPointer CreateOpenEquipmentInventoryPointer()
        {
            return new TutorialActionTargetHighlightPointer(GameObjectTagName.EquipmentInventoryAccessButton);
        }

        private ITutorialActionPointer CreateSelectEquipmentPointer()
        {
            // Unlike the other equipment steps, selecting equipment uses a dedicated pointer over
            // the equipment groups view instead of a single highlighted button.
            return new EquipmentSelectionPointer(GameObjectTagName.EquipmentGroupsView);
        }

        private ITutorialActionPointer CreateSetEquipmentPointer()
        {
            return new TutorialActionTargetHighlightPointer(GameObjectTagName.SetEquipmentButton);
        }
    }
}
