using System;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

namespace Troopers.Tests.Army
{
    /// <summary>
    /// The army's jobs, each from the start as a new player meets them: registered on the registration
    /// screen, on the base overview with its three common soldiers (Commando, Sniper, Rambo), two
    /// common training badges, a tier 1 medal, a pair of boots, two helmets and a common draft card.
    /// </summary>
    public sealed class ArmyJobsTests
    {
        private readonly ITestOutputHelper output;

        public ArmyJobsTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        [Fact]
        public void Dump()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("trooperListButton");
                player.Tap("0000 Soldier/button");
                player.RunUntil(() => player.Screen.Contains("screen PlayerSoldierPreviewScreen"), "preview");
                player.Tap("00 BadgeView/holdButton/targetButton");
                player.Tap("00 BadgeView/holdButton/targetButton");
                player.Session.Wait(1);
                output.WriteLine(player.Screen);
                player.Tap("soldierTrainingView/priceConsumeConfirmation/button");
                player.Session.Wait(3);
                output.WriteLine(player.Screen);
                output.WriteLine("client " + player.Game.Player.Resources.Cash + " " + string.Join(",", player.Game.Player.Army.GetSoldiers().Select(s => s.Passport.Id + ":" + s.Progress.Experience)));
                output.WriteLine("XP " + player.OnServer.Cash + " " + string.Join(",", player.OnServer.Soldiers.Select(s => s.Id + ":" + s.Experience)));
            }
        }

        private void Dump2()
        {
            {
                foreach (var go in Engine.AllObjects.Where(g => g.activeInHierarchy && (g.GetComponent<UIEventButton>() != null || g.GetComponent<UILabel>() != null)))
                {
                    var path = go.name;
                    for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                    if (path.Contains("PlayerSoldierPreviewScreen")) output.WriteLine(path + (go.GetComponent<UILabel>() != null ? " = " + go.GetComponent<UILabel>().text : ""));
                }
            }
        }
    }
}
