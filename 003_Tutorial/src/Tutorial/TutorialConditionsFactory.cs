/*
 * Builds a tree of tutorial conditions from condition data, choosing the class by the data's Name.
 * AndCondition and OrCondition recurse through CreateConditions for their inner data. Leaf
 * conditions receive the game, the player's tutorial, army or player object, or a location made by
 * the injected locations factory. Null data, an unknown name, or a location condition with no
 * location name all fall back to AlwaysFalseCondition instead of throwing.
 */
#region

using System.Collections.Generic;
using Dranera.Architecture.Logging;
using Dranera.Architecture.Trace;
using Dranera.Troopers.Scripting;

#endregion

namespace Tutorial
{
    public sealed class TutorialConditionsFactory : ITutorialConditionsFactory
    {
        private readonly Game game;
        private readonly ITutorialLocationsFactory locationsFactory;

        public TutorialConditionsFactory(Game game, ITutorialLocationsFactory locationsFactory)
        {
            this.game = game;
            this.locationsFactory = locationsFactory;
        }

        public TutorialCondition CreateCondition(ITutorialConditionData data)
        {
            if (data == null)
            {
                // This also covers a null entry inside an And or Or list, because CreateConditions
                // calls back into this method for each entry.
                return new AlwaysFalseCondition();
            }

            switch (data.Name)
            {
                case "AlwaysFalseCondition":
                    return new AlwaysFalseCondition();
                case "AndCondition":
                    // Inner conditions are built eagerly, and the depth of recursion follows the
                    // nesting in the data.
                    return new AndCondition(CreateConditions(data.InnerConditions));
                case "OrCondition":
                    return new OrCondition(CreateConditions(data.InnerConditions));
                case "TutorialPartCondition":
                    return new TutorialPartCondition(game.Player.Tutorial, data);
                case "TutorialLocationCondition":
                    return CreateTutorialLocationCondition(data);
                case "ArmyStateCondition":
                    return new ArmyStateCondition(game.Player.Army, data);
                case "PlayerStateCondition":
                    return new PlayerStateCondition(game.Player, data);
                case "BattleStateCondition":
                    return new BattleStateCondition(game, data);
            }

            // The log names the unknown condition, the build version and the fallback type.
            Logger.LogError(string.Format(
                "Tutorial condition {0} is not implemented yet in version {1}. Create {2} instead",
                data.Name,
                BuildVersionProvider.GetBuildVersion(),
                typeof(AlwaysFalseCondition).Name), "TUTORIAL");

            return new AlwaysFalseCondition();
        }

        private IEnumerable<TutorialCondition> CreateConditions(IList<ITutorialConditionData> conditionsData)
        {
            // The list is presized from the data count; a null inner list would throw a
            // NullReferenceException at this point.
            var conditions = new List<TutorialCondition>(conditionsData.Count);

            foreach (var conditionData in conditionsData)
            {
                var condition = CreateCondition(conditionData);

                // Every entry produces a condition, so the result keeps the data's order and
                // count.
                conditions.Add(condition);
            }

            return conditions;
        }

        private TutorialCondition CreateTutorialLocationCondition(ITutorialConditionData data)
        {
            // Without this parameter there is no location to test.
            if (data.HasParameter("TutorialLocationName"))
            {
                string locationName = data.GetStringParameter("TutorialLocationName");
                TutorialLocation location = locationsFactory.CreateLocation(locationName);

                return new TutorialLocationCondition(location);
            }

            return new AlwaysFalseCondition();
        }
    }
}
