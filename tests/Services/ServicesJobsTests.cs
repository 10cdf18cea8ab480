using System;
using System.IO;
using System.Linq;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using Tutorial;
using UnityEngine;
using UnityEngine.StandIn;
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
        /// The chat is on as the shipped feature settings say: a send with nothing typed posts nothing,
        /// the messages typed in the expanded chat come back on the channel each as typed, and after a
        /// restart the channel's history brings them back again.
        /// </summary>
        [Fact]
        public void ChatMessageComesBackOnTheChannelAndFromItsHistoryAfterARestart()
        {
            string message = "Hold the line " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var player = new NewPlayer())
            {
                player.RunUntilShown(Welcome);
                player.Tap("screenClickButton");
                player.Tap("expandChatButton");
                player.Tap("sendMessageButton");
                player.Session.Wait(1f);
                Assert.DoesNotContain("\"just now\"", player.Screen);
                Assert.True(player.Session.Type(message));
                player.Tap("sendMessageButton");
                player.RunUntilShown(message);
                Assert.Contains("\"Bravo Team\"", player.Screen);
                Assert.True(player.Session.Type("Moving to the ridge"));
                player.Tap("sendMessageButton");
                player.RunUntilShown("Moving to the ridge");

                // Left with the chat expanded and come back to, the base's chat expands again at one tap.
                player.Tap("attackButton");
                player.Session.Back();
                player.RunUntil(() => player.Screen.Contains("expandChatButton"), "the collapsed chat again");
                player.Tap("expandChatButton");
                player.RunUntil(() => player.Screen.Contains("sendMessageButton"), "the expanded chat");

                player.Session.Quit();
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("expandChatButton"), "the base's chat");
                player.Tap("expandChatButton");
                player.RunUntilShown(message);
            }
        }

        /// <summary>
        /// The tutorial from its first part to its last: the Intro (a tap, the attack button that its
        /// arrow points at, a campaign's missions), then back in the base the Training (a reserve
        /// soldier tapped where it stands, its preview's Training tab, a badge, Train); the server
        /// hears of each part, and the trained soldier has the badge's experience.
        /// </summary>
        [Fact]
        public void TutorialGuidesFromTheIntroToTheTrainingOfAReserveSoldier()
        {
            using (var player = new NewPlayer())
            {
                player.RunUntilShown(Welcome);
                player.Tap("screenClickButton");
                player.RunUntilShown("Tap the attack button to go to the missions.");
                GameObject attackButton = GameObjectTag.GetObject(GameObjectTagName.BaseOverviewScreenAttackButton);
                TutorialArrow arrow = attackButton.transform.Find("arrowPivot").GetComponentInChildren<TutorialArrow>();
                Assert.True(arrow != null && arrow.gameObject.activeInHierarchy, "No arrow points at the attack button.");

                player.Tap("attackButton");
                player.RunUntilShown("Choose a campaign to see its missions.");
                player.Tap("CampaignTile_0");
                player.RunUntil(() => player.OnServer.TutorialProgress.Contains("Intro"), "the Intro's completion on the server");
                Assert.True(player.Game.Player.Tutorial.IsPartCompleted("Intro"));
                Assert.Contains("\"Jungle 1\"", player.Screen);

                player.Tap("backButton");
                player.Tap("backButton");
                player.RunUntilShown("Select a soldier from your reserve.");
                Assert.Contains("screen BaseOverviewScreen", player.Screen);

                var slot = Engine.AllObjects.Select(go => go.GetComponent<ReserveSoldierSlot>()).First(reserve => reserve != null && !reserve.IsEmpty);
                player.Tap(slot.name + "/interactiveObject");
                player.RunUntilShown("Open the training menu.");
                player.Tap("TrainingTab/button");
                player.RunUntilShown("Put a training badge in a slot.");
                player.Tap("inventoryBadgesView/viewsPivot/00 BadgeView/holdButton/targetButton");
                player.RunUntilShown("Tap Train to give the soldier experience.");
                player.Tap("soldierTrainingView/priceConsumeConfirmation/button");
                player.RunUntil(() => player.OnServer.TutorialProgress.Contains("Training"), "the Training's completion on the server");
                Assert.True(player.Game.Player.Tutorial.IsPartCompleted("Training"));
                Assert.Equal(50, player.OnServer.Soldiers.Single(soldier => soldier.Signature.Class == slot.SoldierView.Soldier.Signature.Class).Experience);
            }
        }

        /// <summary>
        /// The settings show the player's social connection (Google Play here) without a fault; the
        /// server names that network's connection Google, the member of its social connections that it
        /// fills.
        /// </summary>
        [Fact]
        public void SettingsConnectionConvertsToTheServersConnectionName()
        {
            using (var player = new NewPlayer())
            {
                player.RunUntilShown(Welcome);
                player.Tap("screenClickButton");
                string log = player.Logged(() =>
                {
                    player.Tap("TopPanel/settingsButton");
                    player.RunUntil(() => player.Screen.Contains("popup PopupSettings"), "the settings");
                });
                Assert.DoesNotContain("Exception", log);

                SocialConnection shown = player.Game.Player.SocialConnections.First();
                Assert.True(shown.SocialNetworkInfo.Name == SocialNetworkName.GooglePlay, "Settings show " + shown.SocialNetworkInfo.Name);
                SocialConnectionName serverName = shown.SocialNetworkInfo.Name.ToSocialConnectionName();
                Assert.Equal(SocialConnectionName.Google, serverName);
                Assert.NotNull(typeof(SocialConnectionsDTO).GetProperty(serverName.ToString()));
                Assert.Equal(SocialConnectionName.GameCenter, SocialNetworkName.GameCenter.ToSocialConnectionName());
            }
        }

        /// <summary>
        /// At the start the game registers for push notifications through the service of its
        /// platform: in the editor, the service that only logs; its empty hardware id is what sign-in
        /// sends.
        /// </summary>
        [Fact]
        public void TheStartRegistersForPushNotificationsWithTheEditorsService()
        {
            using (var player = new NewPlayer())
            {
                string log = RestartLogged(player);

                Assert.Contains("[PUSH_NOTIFICATIONS] Called stub method RegisterForRemoteNotifications", log);
                Assert.Null(player.Game.PushwooshId);
            }
        }

        /// <summary>A returning player's login reaches the analytics stand-ins (Localytics logs what it would send).</summary>
        [Fact]
        public void ALoginReachesTheAnalyticsStandIns()
        {
            using (var player = new NewPlayer())
            {
                string log = RestartLogged(player);

                Assert.Contains("[ANALYTIC_SYSTEM] Login", log);
                Assert.Contains("Localytics (not sent): event Login", log);
            }
        }

        /// <summary>Quits and starts the game again (the player logs in) and gives what it logged meanwhile.</summary>
        private static string RestartLogged(NewPlayer player)
        {
            return player.Logged(() =>
            {
                player.Session.Quit();
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base overview screen");
            });
        }

    }
}
