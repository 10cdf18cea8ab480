/*
 * Drives a newly registered player through the account and home-base features by tapping on-screen
 * buttons by their path, then checks the screen's text dump, the client's state, the server's
 * record of the army and the logged output. Each test opens its own NewPlayer in a using block, so
 * the session is disposed even when an assertion fails. Some tests change process-wide engine
 * settings, such as the persistent data path and player prefs. Waits go through RunUntil and
 * RunUntilShown, each given text that names what is awaited. Panel and Popup cut one named block
 * out of the dump for the assertions. The attack-value test builds a skills configuration directly
 * and starts no player.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Unity.Common.Core;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Account
{
    /// <summary>
    /// The account and home-base jobs as a new player runs them from the start, through the screens'
    /// own buttons: social sign-in, rename, profile, settings, reset, leaderboards, the app's prompts,
    /// the top panel, energy and the inventory.
    /// </summary>
    public sealed class AccountJobsTests
    {
        /// <summary>
        /// A3/A8: the settings' connect button signs in the device's Google Play player and the server
        /// links it to the army; the leaderboard and achievements buttons show and answer; back at the
        /// start the game logs in through Google; the experience of a mission's battle won reports the
        /// army's total as the leaderboard's score and the new level's achievement (the client reports
        /// level + 1: the army is brought just short of level 3, its fourth); disconnect hides them again.
        /// </summary>
        [Fact]
        public void GooglePlayConnectsTheArmyAndItsLeaderboardAndAchievementsFollowUntilDisconnected()
        {
            // Both identifiers are matched verbatim in the log lines below, so they must be
            // exactly what the game passes to Play Games for the leaderboard and the achievement,
            // or the Contains checks fail.
            const string Board = "<LEADERBOARD_ID_TOP_100_SEASON_SCORE>";
            const string Achievement = "<ACHIEVEMENT_ID_ARMY_4>";
            using (var player = new NewPlayer())
            {
                // Tap paths name the pop-up and then the button, so the settings pop-up is opened
                // from the top panel before its connect button is tapped.
                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/connectButton");

                // Sign-in and the server's linking finish after the tap returns, so the test waits
                // for the settings to redraw with the disconnect button before it checks the other
                // buttons and the server.
                player.RunUntil(() => Popup(player, "PopupSettings").Contains("disconnectButton"), "the connected settings");
                Assert.Contains("leaderboardButton", Popup(player, "PopupSettings"));
                Assert.Contains("achievementsButton", Popup(player, "PopupSettings"));
                // The id the local Play Games user signed in with must be the one stored with the
                // army on the server, which shows the link reached the server and not only the
                // client.
                Assert.Equal(PlayGamesPlatform.Instance.localUser.id, player.OnServer.Google.InternalId);
                // Input must not be left blocked by the progress overlay once the connection is
                // done.
                Assert.False(PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked);
                // Logged returns what was written to the log while the lambda ran, so the effects
                // of both buttons are checked in one capture.
                string log = player.Logged(() =>
                {
                    player.Tap("PopupSettings/leaderboardButton");
                    player.Tap("PopupSettings/achievementsButton");
                });
                Assert.Contains("Play Games: the leaderboard screen of " + Board + " opens nothing here", log);
                Assert.Contains("Play Games: the achievements screen of ", log);
                player.Tap("PopupSettings/closeButton");

                // One point short of what GetRequiredExperience gives for level 3: were that 500,
                // the army would get 499, so any experience the battle brings lifts it to level 3,
                // and the client reports the achievement for level 3 + 1.
                int experience = new PlayerConfiguration(GameContext.GameConfig).GetRequiredExperience(3) - 1;
                // Granted on the server alone; the client learns of it only through the refresh
                // below, which is why the score logged there is this very amount.
                player.OnServer.AddExperience(experience, DateTime.UtcNow);
                log = player.Logged(() =>
                {
                    // RefreshState takes the game back through the start, where it logs in through
                    // Google again and reports the server's experience as the score, as the two
                    // checks below require.
                    player.Game.RefreshState();
                    player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base again");
                });
                Assert.Contains("/api/account/google/login", log);
                Assert.Contains("Play Games: score " + experience + " on " + Board, log);

                log = player.Logged(() => WinTheMissionsBattle(player));
                // Read after the battle: the total must exceed the granted amount, and the score
                // posted must be this new total rather than the battle's gain alone.
                int total = player.Game.Player.Stats.TotalExperience;
                Assert.True(total > experience, "No experience was won.");
                Assert.Contains("Play Games: score " + total + " on " + Board, log);
                Assert.Contains("Play Games: achievement " + Achievement + " at 100%", log);
                // Besides the log line, the platform's own achievement record must now show it
                // unlocked.
                Assert.True(PlayGamesPlatform.Instance.GetAchievement(Achievement).IsUnlocked);

                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/disconnectButton");
                player.RunUntil(() => Popup(player, "PopupSettings").Contains("connectButton"), "the disconnected settings");
                Assert.DoesNotContain("leaderboardButton", Popup(player, "PopupSettings"));
                Assert.DoesNotContain("achievementsButton", Popup(player, "PopupSettings"));
                // Disconnecting is checked on the leaderboards controller and on the player's
                // social connections, so that neither still counts the Google link.
                Assert.False(player.Game.LeaderboardsController.CanShowLeaderboardsScreen);
                Assert.False(player.Game.Player.SocialConnections.HasConnectedSocialNetworks);
            }
        }

        /// <summary>
        /// The Google account that one army has linked, signed in on a second device whose new army
        /// connects it too, is refused with the code that the client answers with the choice of armies;
        /// the Google account's army chosen, the game starts again with it.
        /// </summary>
        [Fact]
        public void AGoogleAccountThatAnotherArmyLinkedIsRefusedWithTheChoiceOfArmies()
        {
            // A new temporary folder holds the second device's persistent data, so its launch
            // finds no saved army and goes to registration. The folder is removed after the using
            // block.
            string secondDevice = Path.Combine(Path.GetTempPath(), "troopers-player-" + Guid.NewGuid().ToString("N"));
            using (var player = new NewPlayer("Alpha"))
            {
                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/connectButton");
                player.RunUntil(() => Popup(player, "PopupSettings").Contains("disconnectButton"), "the connected settings");
                player.Tap("PopupSettings/disconnectButton");

                // The data path and the Play Games player id change between Quit and Launch, so
                // the relaunch starts from the empty folder while signing in as the same Google
                // player as the first device.
                player.Session.Quit();
                Engine.PersistentDataPath = secondDevice;
                PlayerPrefs.SetString("GooglePlayGames.PlayerId", player.OnServer.Google.InternalId);
                player.Session.Launch();
                player.RunUntil(() => player.Session.SceneName == "Registration", "the second device's registration");
                player.Tap("nicknameInput");
                // Type's result is asserted so that a name that could not be entered stops the
                // test here and not at a later wait.
                Assert.True(player.Session.Type("Bravo"));
                player.Tap("registerButton");
                player.RunUntil(() => player.Screen.Contains("screen BaseOverviewScreen"), "the second army's base");
                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/connectButton");

                // The refusal is recognised by the prompt's question; the two options must then
                // name both armies.
                player.RunUntil(() => player.Screen.Contains("is already linked to another army. Which army do you want to play?"), "the choice of armies");
                Assert.Contains("\"Alpha\"", Popup(player, "PopupOptionSelection"));
                Assert.Contains("\"Bravo\"", Popup(player, "PopupOptionSelection"));
                // The refused army stays unlinked on the server: no Google record was stored for
                // Bravo.
                Assert.Null(player.Session.Server.Players.Single(item => item.Name == "Bravo").Google);

                // The Google account's army chosen: the game starts again with it.
                player.Tap("option1View/greenButton");
                // Alpha in the top panel shows that the game restarted with the first device's
                // army rather than going back to Bravo's base.
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && Panel(player, "TopPanel").Contains("\"Alpha\""), "the Google account's army");
            }

            // Recursive delete of the second device's folder, once the using block has disposed
            // the session.
            Directory.Delete(secondDevice, true);
        }

        [Fact]
        public void TheArmyIsRenamedAndAnEmptyNameIsRefused()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/startRenameButton");
                // Waits for the rename pop-up's title; the input is left untouched, so the first
                // submit sends an empty name.
                player.RunUntilShown("CHANGE NAME");
                // The server refuses the empty name and the game starts again, with the old name; the
                // replaced game's tutorial and billing stop.
                string log = player.Logged(() =>
                {
                    player.Tap("PopupInput/submitButton");
                    player.RunUntil(() => player.Session.SceneName == "Start", "the start scene");
                    player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base again");
                    player.RunUntilShown("Welcome to your base, commander! Tap to continue.");
                });
                // Exactly one match of each line over the whole restart: a second match would mean
                // the replaced game's tutorial or billing was still running beside the new one.
                Assert.Single(Regex.Matches(log, "Start tutorial part Intro"));
                Assert.Single(Regex.Matches(log, "Billing supported"));
                Assert.Single(Regex.Matches(log, "Products list"));
                Assert.Equal("Bravo Team", player.OnServer.Name);
                // Screen values are quoted in the dump, so the quotes make this match the whole
                // name field and not a longer text that contains it.
                Assert.Contains("\"Bravo Team\"", Panel(player, "TopPanel"));
                Assert.False(PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked);

                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/startRenameButton");
                player.Tap("PopupInput/input");
                // The name is typed with an exclamation mark, yet the confirmation and the server
                // both show "Alpha Squad", so that character is removed before the name is
                // offered.
                Assert.True(player.Session.Type("Alpha! Squad"));
                player.Tap("PopupInput/submitButton");
                player.RunUntilShown("Change your army's name to Alpha Squad?");
                // The free rename is confirmed with the option selection pop-up's red button; the
                // paid rename below goes through the price confirmation instead.
                player.Tap("PopupOptionSelection/redButton");

                player.RunUntil(() => player.OnServer.Name == "Alpha Squad", "the new name on the server");
                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"Alpha Squad\""), "the new name in the top panel");
                Assert.Contains("\"Alpha Squad\"", Popup(player, "PopupSettings"));
                // Still the starting 100 gold after the free rename.
                Assert.Equal(100, player.OnServer.Gold);

                // The first rename was free; the next one costs gold.
                player.Tap("PopupSettings/startRenameButton");
                player.Tap("PopupInput/input");
                Assert.True(player.Session.Type("Charlie"));
                player.Tap("PopupInput/submitButton");
                player.RunUntilShown("Change your army's name to Charlie?");
                player.Tap("PopupPriceConfirmation/yesButton");

                player.RunUntil(() => player.OnServer.Name == "Charlie", "the paid rename on the server");
                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"Charlie\""), "the paid rename in the top panel");
                // 100 - 50 = 50: the paid rename took 50 gold, and the server and the client's
                // resources must agree before the top panel is awaited.
                Assert.Equal(50, player.OnServer.Gold);
                Assert.Equal(50, player.Game.Player.Resources.Gold);
                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"50\""), "the gold left in the top panel");
            }
        }

        [Fact]
        public void ThePlayersOwnProfileShowsTheArmy()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("TopPanel/playerInfoButton");

                // The wait is on the army's name inside the profile, so the field checks below run
                // only once its content is shown.
                player.RunUntil(() => Popup(player, "PopupPlayerProfile").Contains("\"Bravo Team\""), "the profile");
                var profile = Popup(player, "PopupPlayerProfile");
                // The quotes make each fraction match a whole field, so "3/90" cannot match inside
                // a longer value such as "13/90".
                Assert.Contains("\"3/90\"", profile);
                Assert.Contains("\"0/162\"", profile);
                Assert.Contains("\"0/100\"", profile);
                Assert.Contains("\"Sniper\"", profile);
                Assert.Contains("\"Rambo\"", profile);
                // The server rates the army as the client does.
                Assert.Contains("\"" + player.Game.Player.Army.GetSoldiers().Sum(soldier => soldier.Rating) + "\"", profile);
                Assert.Contains("\"Level 1\"", profile);
                player.Tap("PopupPlayerProfile/closeButton");
                // After close, the profile must be gone from the screen dump entirely.
                player.RunUntil(() => !player.Screen.Contains("popup PopupPlayerProfile"), "the profile to close");
            }
        }

        [Fact]
        public void TheSettingsSwitchMusicAndSoundOffAndOpenTheReportAndTheCommunity()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("TopPanel/settingsButton");
                player.Tap("PopupSettings/musicToggle");
                player.Tap("PopupSettings/soundToggle");

                // The toggles take effect on the audio controller at once, before the pop-up is
                // closed.
                var audio = PersistentGenericSingleton<AudioController>.Instance;
                Assert.False(audio.MusicEnabled);
                Assert.False(audio.SoundEnabled);
                player.Tap("PopupSettings/closeButton");
                player.RunUntil(() => !player.Screen.Contains("popup PopupSettings"), "the settings to close");
                // Once the pop-up is closed, the choices are stored in player prefs under Music
                // and Sfx; with true as the default, a key that was never written would fail these
                // checks.
                Assert.False(PlayerPrefsExtensions.GetPlayerPrefsBool("Music", true));
                Assert.False(PlayerPrefsExtensions.GetPlayerPrefsBool("Sfx", true));

                player.Tap("TopPanel/settingsButton");
                // Single requires exactly one musicToggle object; its UIToggle value, not the
                // screen text, shows that the reopened settings kept music off.
                Assert.False(Engine.AllObjects.Single(go => go.name == "musicToggle").GetComponent<UIToggle>().value);

                player.Tap("PopupSettings/sendReportButton");
                // The report opens a mail link whose text is URL-encoded, so the space in the
                // army's name shows as %20.
                Assert.StartsWith("mailto:feedback@example.com?subject=Issue%20report", Engine.OpenedUrl);
                Assert.Contains("Bravo%20Team", Engine.OpenedUrl);
                player.Tap("PopupSettings/joinFacebookButton");
                // The community button opens a fixed address, compared exactly.
                Assert.Equal("https://community.example/game/", Engine.OpenedUrl);
            }
        }

        [Fact]
        public void ResettingTheProgressAfterTypingTheKeyStartsTheArmyAgain()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("TopPanel/settingsButton");
                player.RunUntilShown("Bravo Team");

                // The settings view hides the reset button's container on every start: shown here to reach its joined handler.
                Engine.AllObjects.Single(go => go.name == "resetGameProgress").SetActive(true);
                player.Tap("PopupSettings/resetGameProgressButton");
                player.RunUntilShown("All your progress will be lost. Type RESET to confirm.");
                // Changed on the server once the reset prompt is up, so the reset has something to
                // undo: it must bring the gold from 7 back to the starting 100.
                player.OnServer.Gold = 7;
                player.Tap("PopupConfirmWithCaptcha/captchaInput");
                Assert.True(player.Session.Type("RESET"));
                player.Tap("PopupConfirmWithCaptcha/yesButton");

                player.RunUntil(() => player.Session.SceneName == "Start", "the start scene");
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base again");
                // The server and the client's resources must both show the restored 100 gold, and
                // the army keeps its name.
                Assert.Equal(100, player.OnServer.Gold);
                Assert.Equal(100, player.Game.Player.Resources.Gold);
                Assert.Contains("\"Bravo Team\"", Panel(player, "TopPanel"));
            }
        }

        [Fact]
        public void TheTopPanelShowsTheArmyAndTheBackKeyLeadsBackToTheBase()
        {
            using (var player = new NewPlayer())
            {
                var panel = Panel(player, "TopPanel");
                Assert.Contains("\"Bravo Team\"", panel);
                Assert.Contains("\"Level 1\"", panel);
                // A new army starts with full energy, 30 of 30.
                Assert.Contains("\"30/30\"", panel);
                Assert.Contains("\"5000\"", panel);
                Assert.Contains("\"100\"", panel);

                // The energy button shows a hint explaining energy; the hint's text proves the tap
                // landed.
                player.Tap("TopPanel/energyButton");
                player.RunUntilShown("Energy is spent on mission steps and refills over time.");

                player.Tap("BaseOverviewScreen/trooperListButton");
                player.RunUntil(() => player.Screen.Contains("screen TrooperListScreen"), "the trooper list");
                // Back acts as the device's back key: from the trooper list it returns to the base
                // overview, and the list must have left the dump, not just been covered.
                player.Session.Back();
                player.RunUntil(() => player.Screen.Contains("screen BaseOverviewScreen"), "the base overview again");
                Assert.DoesNotContain("screen TrooperListScreen", player.Screen);
            }
        }

        [Fact]
        public void TheInventoryShowsThePlayersItemsAndNamesTheOneTapped()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("BaseOverviewScreen/inventoryButton");

                player.RunUntil(() => player.Screen.Contains("popup PopupInventory"), "the inventory");
                var inventory = Popup(player, "PopupInventory");
                // Two helmets and two training badges; three of ten first aid kits, one of five refills.
                Assert.Equal(2, inventory.Split(new[] { "\"x2\"" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("\"3/10\"", inventory);
                Assert.Contains("\"1/5\"", inventory);
                // Tapping the consumable selects it, and the selection shows as a hint in the
                // UIHints panel rather than in the inventory pop-up.
                player.Tap("consumablesView/button");
                player.RunUntil(() => Panel(player, "UIHints").Contains("\"First aid kit selected\""), "the first aid kit's hint");
                player.Tap("PopupInventory/closeButton");
                player.RunUntil(() => !player.Screen.Contains("popup PopupInventory"), "the inventory to close");
            }
        }

        [Fact]
        public void SpentEnergyComesBackOnATimerAndARefillFillsItUp()
        {
            using (var player = new NewPlayer())
            {
                // A step on the mission's map, to the tile of its point 2.
                player.StartMission();
                player.TapTile("[1, 0]");

                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"29/30\""), "the energy spent");
                // The countdown keeps its colour tags in the dump, so the hint is matched with
                // them.
                Assert.Contains("[ffe13cff]+1[ffffff] energy in 4m", Panel(player, "TopPanel"));
                // The server must also have recorded the spent unit before the clocks are moved.
                player.RunUntil(() => player.OnServer.GetEnergy(DateTime.UtcNow) == 29, "the energy spent on the server");

                // Five minutes later (on both clocks, once the answers under way have come) the unit has come back.
                var later = TimeSpan.FromMinutes(5);
                player.Session.Server.ClockShift = later;
                // One second lets answers in flight arrive; then the client's server time is set
                // to the shifted now with zero delay, so the client's clock moves by the same five
                // minutes as ClockShift.
                player.Session.Wait(1);
                ServerTime.UpdateServerDeltaTime(DateTime.UtcNow + later, TimeSpan.Zero);
                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"30/30\""), "the energy regenerated");
                Assert.Equal(30, player.Game.Player.Energy.Amount);
                // Full energy leaves no timer running, so the time remaining is zero.
                Assert.Equal(TimeSpan.Zero, player.Game.Player.Energy.IncreaseTimer.RemainingTime);

                // Spent again (back through the explored start, which is free, to a new point), then refilled.
                player.TapTile("[1, 2]");
                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"29/30\""), "the energy spent again");
                // The server's clock now runs five minutes ahead, so its energy is queried at that
                // same shifted time.
                player.RunUntil(() => player.OnServer.GetEnergy(DateTime.UtcNow + later) == 29, "the energy spent again on the server");

                // What the map shows when a route runs out of energy.
                PopupManager.ShowEnergyRefillPopup();
                player.RunUntilShown("Refills your energy");
                player.Tap("PopupEnergyRefill/refillButton");

                player.RunUntil(() => Panel(player, "TopPanel").Contains("\"30/30\""), "the energy refilled");
                var refill = new ConsumableItemIdentity(ConsumableItemName.EnergyRefill);
                player.RunUntil(() => player.OnServer.GetEnergy(DateTime.UtcNow + later) == 30, "the energy refilled on the server");
                // The refill used the army's refill item: the server holds none afterwards, and
                // the gold is still the starting 100, so no gold was paid.
                Assert.Equal(0, player.OnServer.CountItems(refill));
                Assert.Equal(100, player.OnServer.Gold);
            }
        }

        [Fact]
        public void TheBackKeyOffersToQuitAndALongAbsenceStartsTheGameAgain()
        {
            using (var player = new NewPlayer())
            {
                player.Session.Back();
                player.RunUntilShown("Do you want to quit the game?");
                player.Tap("applicationQuitPopup/yesButton");
                // Yes only requests the quit; the session keeps running, as the absence below
                // shows.
                Assert.True(Engine.QuitRequested);

                // A long absence of 151 sends the game through the start scene and back to the
                // base.
                player.Session.Away(151);
                player.RunUntil(() => player.Session.SceneName == "Start", "the start scene");
                player.RunUntil(() => player.Session.SceneName == "MilitaryBase" && player.Screen.Contains("screen BaseOverviewScreen"), "the base again");
            }
        }

        /// <summary>
        /// The profile's army rating rests on the weapon's attack value: the soldier's attack times the
        /// weapon's attack factor (the client asked for another version's Attack and Damage stats).
        /// </summary>
        [Fact]
        public void AWeaponsAttackValueIsTheSoldiersAttackTimesItsAttackFactor()
        {
            var config = new ClientGameConfig();
            config.AttackSkillsConfig.Add(new AttackSkillConfig
            {
                SkillName = SkillName.MachineMinigun,
                SkillLevel = 1,
                AttackStats = new AttackStats(0.05, 1.5, 0.7, 0, 8, 0.6, 30, 5),
            });
            var skills = new SkillsConfiguration(config, new ClientPresentationConfig(), null);

            // Worked through: an attack of 100 times the attack factor 0.6 gives 60, checked to
            // six decimal places. Only level 1 of the skill is configured, so level 2 finds no
            // stats and gives 0.
            Assert.Equal(60, skills.GetWeaponAttackValue(SkillName.MachineMinigun, 1, 100), 6);
            Assert.Equal(0, skills.GetWeaponAttackValue(SkillName.MachineMinigun, 2, 100), 6);
        }

        /// <summary>
        /// The story's first mission from the attack button; on its map the finger on the battle point's
        /// tile (as the map's camera shows it), the battle fought, its reward collected back on the map.
        /// </summary>
        private static void WinTheMissionsBattle(NewPlayer player)
        {
            player.StartMission();
            player.TapTile("[2, 1]");
            // Loading the battle setup and fighting the battle get limits of 60 and 90; the other
            // waits in this file pass no limit.
            player.RunUntil(() => player.Screen.Contains("screen BattleSetupScreen"), "the battle setup screen", 60f);
            player.Tap("fightButton");
            player.RunUntil(() => player.Screen.Contains("screen BattleEndRewardScreen"), "the end of the battle", 90f);
            player.Tap("skipViewButton");
            player.Session.Wait(1f);
            player.Tap("skipViewButton");
            player.RunUntil(() => player.Screen.Contains("screen MissionMapScreen"), "the mission map");
        }

        /// <summary>The lines that the screen shows for the pop-up.</summary>
        private static string Popup(NewPlayer player, string name)
        {
            // Pop-ups are headed "popup" plus their name in the screen dump, so Panel cuts them
            // out the same way.
            return Panel(player, "popup " + name);
        }

        /// <summary>
        /// Finds the header as a whole line of the dump, with carriage returns stripped so CRLF
        /// text still matches. It returns the header and at most three following lines, stopping at
        /// the first line not indented by two spaces: "TopPanel", "  a", "  b", "Other" gives
        /// "TopPanel\n  a\n  b". Only the first line equal to the header is used, and a missing
        /// header fails the test with the whole screen in the message.
        /// </summary>
        private static string Panel(NewPlayer player, string header)
        {
            var lines = player.Screen.Split('\n').Select(line => line.TrimEnd('\r')).ToList();
            int start = lines.IndexOf(header);
            Assert.True(start >= 0, header + " is not shown." + System.Environment.NewLine + player.Screen);
            return string.Join("\n", lines.Skip(start).Take(4).TakeWhile((line, i) => i == 0 || line.StartsWith("  ")));
        }
    }
}
