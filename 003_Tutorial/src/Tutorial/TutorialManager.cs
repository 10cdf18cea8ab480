using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Represent tutorial manager updating tutorial player's state and show/hide tutorial message in the UI.
    /// Shows tutorial content and process tutorial parts. 
    /// </summary>
    public sealed class TutorialManager : PersistentGenericSingleton<TutorialManager>
    {
        #region Inspector fields

        [SerializeField]
        private TutorialScreen tutorialScreen;
        
        #endregion

        private Player Player
        {
            // This is read each time rather than cached, so it always refers to the current game's
            // player.
            get { return GameContext.Game.Player; }
        }

        /// <summary>
        /// Gets value whether tutorial screen is active.
        /// </summary>
        public bool IsScreenActive
        {
            get { return tutorialScreen.gameObject.activeSelf; }
        }

        private TutorialPresentationProcess presentationProcess;

        private void Start()
        {
            // A copy that a return to the start scene wakes is destroyed: the kept manager follows
            // the new game (GameContext.SetGame).
            if (Instance == this)
            {
                FollowGame();
            }
        }

        /// <summary>
        /// Stops the tutorial of the game before, if any, and follows the current game's player.
        /// </summary>
        public void FollowGame()
        {
            StopTutorial();
            presentationProcess = new TutorialPresentationProcess(Player.Tutorial);

            // From here on, every player update rebuilds the parts and restarts presentation, so a
            // part is never resumed in the middle. Subscribed once, though a relaunch asks twice
            // (SetGame, then Start).
            Player.Updated -= Player_Updated;
            Player.Updated += Player_Updated;
        }

        private TutorialPartsManager CreatePartsManager()
        {
            var parts = GetTutorialParts();

            return new TutorialPartsManager(parts);
        }

        private void StartTutorial()
        {
            // Stays stopped while the tutorial is disabled. The next player update tries again.
            if (Player.Tutorial.IsEnabled)
            {
                var partsManager = CreatePartsManager();
                // Each start passes in a new parts manager built from the player's current list of
                // remaining parts.
                presentationProcess.Start(partsManager);
            }
        }

        private void StopTutorial()
        {
            if (presentationProcess != null)
            {
                // Interrupts the running part and stops the polling coroutine. An interrupted part
                // is not marked completed, so it is offered again after a restart.
                presentationProcess.Stop();
            }
        }

        private IEnumerable<TutorialPart> GetTutorialParts()
        {
            var partsData = Player.Tutorial.GetPartsLeft();
            var partsFactory = GetPartsFactory();
            var parts = new List<TutorialPart>(partsData.Count);
            // The number is only an initial capacity. The builder grows if there are more parts.
            var sb = new StringBuilder(300); // Some enough amount of symbols to handle list of (10) tutorial parts.
            for (int i = 0; i < partsData.Count; i++)
            {
                var partData = partsData[i];
                // One part is built for each remaining entry, in the order given. The parts
                // manager sorts them later.
                TutorialPart part = partsFactory.GetTutorialPart(partData);
                sb.Append(partData.Id + ", ");
                parts.Add(part);
            }
            Logger.Log(string.Format("List of uncompleted tutorial parts: {0}", sb), "TUTORIAL");
            return parts;
        }

        private TutorialPartsFactory GetPartsFactory()
        {
            var messagesFactory = new TutorialMessagesFactory(tutorialScreen);
            var locationsFactory = new TutorialLocationsFactory();
            var userActionsFactory = new WaitUserActionsFactory(new TutorialActionPointersFactory(), tutorialScreen, locationsFactory);
            // The conditions factory and the wait actions factory share one locations factory.
            var stepsConditionsFactory = new TutorialConditionsFactory(GameContext.Game, locationsFactory);
            return new TutorialPartsFactory(messagesFactory, userActionsFactory, stepsConditionsFactory);
        }

        #region Player events handler

        private void Player_Updated()
        {
            // If some tutorial part is complete, we want to stop and start it again.
            // Tutorial part consist of one or multiple steps. Tutorial player's state updated after each step completion(if any).
            // So after each step tutorial manager update interface and start tutorial from the beginning. Each part is short enough, 
            // so we don't afraid all this routine.
            StopTutorial();
            // StopTutorial must run before StartTutorial, because Start replaces the manager and
            // coroutine handles that Stop needs to reach the old ones.
            StartTutorial();
        }
        #endregion
    }
}
