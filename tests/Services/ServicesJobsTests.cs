using System;
using System.Linq;
using System.Reflection;
using Dranera.Unity.Common.Core;
using Tutorial;
using UnityEngine;
using Xunit;

namespace Troopers.Tests.Services
{
    /// <summary>
    /// The game's services as a new player meets them through the screens: the chat on its channel,
    /// the tutorial's guided steps, and what the game hands to the outside services' stand-ins.
    /// </summary>
    public sealed class ServicesJobsTests
    {
        private const string Welcome = "Welcome to your base, commander! Tap to continue.";

        /// <summary>
        /// The chat is on where the feature settings asset's "Chat" field says so: the message typed
        /// in the expanded chat comes back on the channel, and after a restart the channel's history
        /// brings it back again.
        /// </summary>
        [Fact]
        public void ChatMessageComesBackOnTheChannelAndFromItsHistoryAfterARestart()
        {
            string message = "Hold the line " + Guid.NewGuid().ToString("N").Substring(0, 6);
            EnableChat();
            using (var player = new NewPlayer())
            {
                player.RunUntilShown(Welcome);
                player.Tap("screenClickButton");
                player.Tap("expandChatButton");
                Assert.True(player.Session.Type(message));
                player.Tap("sendMessageButton");
                player.RunUntilShown(message);
                Assert.Contains("\"Bravo Team\"", player.Screen);

                player.Session.Quit();
                EnableChat();
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("expandChatButton"), "the base's chat");
                player.Tap("expandChatButton");
                player.RunUntilShown(message);
            }
        }

        /// <summary>
        /// The Intro welcomes the new player; a tap brings its next message, and the attack button
        /// that it asks for is pointed at by the tutorial's arrow.
        /// </summary>
        [Fact]
        public void TutorialIntroPointsAtTheAttackButtonAfterTheWelcome()
        {
            using (var player = new NewPlayer())
            {
                player.RunUntilShown(Welcome);
                player.Tap("screenClickButton");
                player.RunUntilShown("Tap the attack button to go to the missions.");

                GameObject attackButton = GameObjectTag.GetObject(GameObjectTagName.BaseOverviewScreenAttackButton);
                Assert.Equal("attackButton", attackButton.name);
                TutorialArrow arrow = attackButton.transform.Find("arrowPivot").GetComponentInChildren<TutorialArrow>();
                Assert.True(arrow != null && arrow.gameObject.activeInHierarchy, "No arrow points at the attack button.");
                Assert.False(player.Game.Player.Tutorial.IsPartCompleted("Intro"));
            }
        }

        /// <summary>The feature settings asset's "Chat" field set, as the inspector sets it.</summary>
        private static void EnableChat()
        {
            typeof(FeatureConfiguration).GetField("isChatEnabled", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(ScriptableSingleton<FeatureConfiguration>.Instance, true);
        }
    }
}
