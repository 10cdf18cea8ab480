/*
 * Tests the tutorial's rules by building a PlayerTutorial from configured parts and running its
 * presentation process on Engine steps. StartTutorial turns a list of part configs into a
 * tutorial, and StartParts builds the runnable parts from whatever is left. Each test then moves
 * the player with Locations, advances time with RunSeconds and taps with Screen. Finally, it
 * checks which message texts were shown and which parts count as completed. The Locations, Screen
 * and Server classes share the fields below with every part built in a test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Unity.Common.Core;
using Tutorial;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Tutorial
{
    /// <summary>
    /// The tutorial's rules, through the client's own classes joined as TutorialManager joins them:
    /// the parts come from the configuration through PlayerTutorial, are built by the parts,
    /// messages, wait actions and conditions factories, and run in the presentation process on the
    /// engine stand-in's frames. Only the world around the tutorial is the test's: where the player
    /// is, the screen that shows the messages and takes taps, and the server that hears of a part.
    /// </summary>
    public sealed class TutorialPartsTests : IDisposable
    {
        /// <summary>
        /// Locations keys its places by these strings, and CreateLocation indexes the dictionary
        /// directly. Any other name asked for throws KeyNotFoundException.
        /// </summary>
        private const string Base = "BaseOverviewScreen";
        private const string Barracks = "PlayerSoldierPreviewScreen";
        private const string Armory = "SoldierEquipmentMenu";

        /// <summary>
        /// Every place starts unreached, because IsReached defaults to false. No location condition
        /// holds until a test calls Reach.
        /// </summary>
        private readonly Locations locations = new Locations(Base, Barracks, Armory);
        private readonly Screen screen = new Screen();
        /// <summary>
        /// Both fields are set by StartTutorial, so every test calls it before it uses them.
        /// </summary>
        private PlayerTutorial tutorial;
        private TutorialPresentationProcess process;

        public TutorialPartsTests()
        {
            // xUnit builds a new instance for each test, so resetting here and in Dispose keeps
            // one test's engine state out of the next.
            Engine.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
        }

        [Fact]
        public void PartStartsOnceItsConditionHoldsAndCompletesOnTheTap()
        {
            StartTutorial(Part("Greeting", 2, Location(TutorialLocationName.BaseOverviewScreen), "Greeting_Hello"));

            // With no location reached, the Base condition fails for all 40 steps, and nothing is
            // shown.
            RunSeconds(2);
            Assert.Empty(screen.Shown);

            locations.Reach(Base);
            RunSeconds(1);
            Assert.Equal(new[] { "Greeting_Hello" }, screen.Shown);
            Assert.False(tutorial.IsPartCompleted("Greeting"));

            // Tap raises ScreenClick, which only has an effect if a wait action subscribed to it
            // while the message was up.
            screen.Tap();
            RunSeconds(1);
            Assert.True(tutorial.IsPartCompleted("Greeting"));
            Assert.True(tutorial.IsCompleted);
        }

        [Fact]
        public void AndConditionNeedsEveryInnerOneAndOrConditionAnyOfThem()
        {
            // Reads as Base AND (Barracks OR Armory).
            var startCondition = Condition(TutorialConditionName.AndCondition,
                Location(TutorialLocationName.BaseOverviewScreen),
                Condition(TutorialConditionName.OrCondition,
                    Location(TutorialLocationName.PlayerSoldierPreviewScreen),
                    Location(TutorialLocationName.SoldierEquipmentMenu)));
            StartTutorial(Part("Squad", 1, startCondition, "Squad_Pick"));

            // Armory alone satisfies the Or, but the And still fails without Base.
            locations.Reach(Armory);
            RunSeconds(2);
            Assert.Empty(screen.Shown);

            // Base alone now satisfies one side, but the Or fails with neither Barracks nor
            // Armory.
            locations.Leave(Armory);
            locations.Reach(Base);
            RunSeconds(2);
            Assert.Empty(screen.Shown);

            // Base and Armory together satisfy both sides, so the message appears within a second.
            locations.Reach(Armory);
            RunSeconds(1);
            Assert.Equal(new[] { "Squad_Pick" }, screen.Shown);
        }

        [Fact]
        public void CompletedPartIsNotOfferedAgainWhenTheTutorialRestarts()
        {
            StartTutorial(
                Part("Greeting", 2, Location(TutorialLocationName.BaseOverviewScreen), "Greeting_Hello"),
                Part("Squad", 1, Location(TutorialLocationName.BaseOverviewScreen), "Squad_Pick"));
            locations.Reach(Base);
            RunSeconds(1);
            // This tap completes Greeting; Squad has not been shown yet.
            screen.Tap();

            // The player's state was updated: TutorialManager stops the tutorial and builds it
            // again from the parts left.
            process.Stop();
            // Only parts still left are rebuilt. Screen keeps its list across the restart, so
            // Shown holds the earlier message too.
            StartParts();
            RunSeconds(1);

            Assert.Equal(new[] { "Squad" }, tutorial.GetPartsLeft().Select(part => part.Id));
            Assert.Equal(new[] { "Greeting_Hello", "Squad_Pick" }, screen.Shown);
        }

        private void StartTutorial(params TutorialPartConfig[] parts)
        {
            var gameConfig = new ClientGameConfig();
            foreach (TutorialPartConfig part in parts)
            {
                gameConfig.TutorialPartsConfig.Add(part);
            }

            tutorial = new PlayerTutorial(new Server(), new TutorialConfiguration(gameConfig));
            // The tutorial starts from progress data with no ids in it.
            tutorial.Update(new TutorialProgressData(new string[0]));
            process = new TutorialPresentationProcess(tutorial);
            StartParts();
        }

        /// <summary>
        /// What TutorialManager does on each update of the player.
        /// </summary>
        private void StartParts()
        {
            // All three factories share the test's screen and locations, so messages, tap waits
            // and conditions see the same world.
            var partsFactory = new TutorialPartsFactory(
                new TutorialMessagesFactory(screen),
                new WaitUserActionsFactory(new TutorialActionPointersFactory(), screen, locations),
                new TutorialConditionsFactory(null, locations));
            // Parts keep the order that GetPartsLeft returns.
            var parts = tutorial.GetPartsLeft().Select(partsFactory.GetTutorialPart).ToList();
            process.Start(new TutorialPartsManager(parts));
        }

        /// <summary>
        /// The time is stepped in 0.05-second frames, so one second is about 20 steps. Because the
        /// sum is kept in float, the count can be off by one.
        /// </summary>
        private static void RunSeconds(float seconds)
        {
            for (float time = 0f; time < seconds; time += 0.05f)
            {
                Engine.Step(0.05f);
            }
        }

        private static TutorialPartConfig Part(string name, int priority, TutorialActionCondition startCondition, string messageKey)
        {
            // Each part has one step: show the message, then wait for a tap. The tap wait lists
            // BaseOverviewScreen as a required location.
            var waitForTap = new TutorialWaitUserAction { Name = TutorialWaitUserActionName.TapScreen };
            waitForTap.RequiredLocationsUnion.Add(TutorialLocationName.BaseOverviewScreen);

            var part = new TutorialPartConfig { Name = name, Priority = priority, StartCondition = startCondition };
            part.StepsConfig.Add(new TutorialStepConfig { Message = new TutorialTextMessage(messageKey), WaitUserAction = waitForTap });
            return part;
        }

        private static TutorialActionCondition Location(TutorialLocationName location)
        {
            var condition = new TutorialActionCondition { Name = TutorialConditionName.TutorialLocationCondition };
            // The location enum is stored as an integer parameter value.
            condition.Parameters.Add(new TutorialParameter { Name = TutorialParameterName.TutorialLocationName, ValueInteger = (int)location });
            return condition;
        }

        private static TutorialActionCondition Condition(TutorialConditionName name, params TutorialActionCondition[] innerConditions)
        {
            var condition = new TutorialActionCondition { Name = name };
            // Inner conditions are added in the order they are passed.
            foreach (TutorialActionCondition innerCondition in innerConditions)
            {
                condition.InnerConditions.Add(innerCondition);
            }

            return condition;
        }

        /// <summary>
        /// Where the player is: each named location holds while the player is there.
        /// </summary>
        private sealed class Locations : ITutorialLocationsFactory
        {
            private readonly Dictionary<string, Place> places = new Dictionary<string, Place>();

            public Locations(params string[] names)
            {
                foreach (string name in names)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate name.
                    places.Add(name, new Place());
                }
            }

            public void Reach(string name)
            {
                places[name].IsReached = true;
            }

            public void Leave(string name)
            {
                places[name].IsReached = false;
            }

            public TutorialLocation CreateLocation(string locationName)
            {
                // Each call returns the same Place instance, so one Reach or Leave changes every
                // condition that holds it.
                return places[locationName];
            }

            public TutorialLocation CreateLocation(IEnumerable<string> locationsNames, LocationsCombineMode locationsCombineMode)
            {
                // Each name is resolved through the single-name overload, so an unknown name
                // throws here as well.
                return new MultiTutorialLocation(locationsCombineMode, locationsNames.Select(CreateLocation).ToList());
            }

            private sealed class Place : TutorialLocation
            {
                public bool IsReached { get; set; }

                protected override bool IsCurrent()
                {
                    return IsReached;
                }
            }
        }

        /// <summary>
        /// The tutorial screen: keeps the texts of the messages it was given and takes the player's taps.
        /// </summary>
        private sealed class Screen : ITutorialScreen
        {
            /// <summary>
            /// Message texts are only ever appended and never cleared, so tests can assert the full
            /// order of everything shown.
            /// </summary>
            public readonly List<string> Shown = new List<string>();

            public event Action ScreenClick;

            public bool IsInputBlocked { get; set; }

            public void ShowMessage(TutorialMessage message)
            {
                Shown.Add(message.Text);
            }

            /// <summary>
            /// Hiding does nothing, which leaves Shown unchanged.
            /// </summary>
            public void HideMessage()
            {
            }

            public void Tap()
            {
                ScreenClick?.Invoke();
            }
        }

        /// <summary>
        /// The server's side of the tutorial: a completed part is sent to it.
        /// </summary>
        private sealed class Server : ITutorialComponent
        {
            /// <summary>
            /// The part id is ignored, and each call gets a new Request.
            /// </summary>
            public IAsyncOperation<EventArgs> CompleteTutorialPart(string tutorialPartId)
            {
                return new Request();
            }

            private sealed class Request : IAsyncOperation<EventArgs>
            {
                public event Action<EventArgs> Succeeded;

                public void Send()
                {
                    // Send reports success at once, on the caller's thread, so completing a part
                    // needs no further engine steps.
                    Succeeded?.Invoke(EventArgs.Empty);
                }
            }
        }
    }
}
