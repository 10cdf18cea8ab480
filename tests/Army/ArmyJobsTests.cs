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
                foreach (var v in Engine.AllObjects.SelectMany(g => g.GetComponents<SoldierAbilitiesView>()))
                {
                    var f = (GameObject)typeof(SoldierAbilitiesView).GetField("abilityViewPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(v);
                    var path = v.name; for (var t = v.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                    output.WriteLine("ABV " + path + " prefab " + (f == null ? "null" : f.name + " " + string.Join(",", f.GetComponents<Component>().Select(c => c.GetType().Name))));
                }
                player.Tap("0002 GroupView/button");
                player.Session.Wait(1);
                player.Tap("PopupEquipmentInfo/view/setButton");
                player.Session.Wait(2);
                output.WriteLine(player.Screen);
                Dump2();
                output.WriteLine("server " + string.Join(",", player.OnServer.Soldiers.Select(x => x.Id + ":" + string.Join("+", x.Equipped.Values.Select(e => e.ToString())))) + " inv " + string.Join(",", player.OnServer.Inventory.Select(i => i.ItemIdentity + "x" + i.ItemsCount)));
            }
        }

        private void Dump2()
        {
            {
                foreach (var go in Engine.AllObjects.Where(g => g.activeInHierarchy && (g.GetComponent<UIEventButton>() != null || g.GetComponent<UILabel>() != null)))
                {
                    var path = go.name;
                    for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                    if (path.Contains("PopupEquipmentInfo") || path.Contains("soldierEquipmentView")) output.WriteLine(path + (go.GetComponent<UILabel>() != null ? " = " + go.GetComponent<UILabel>().text : ""));
                }
            }
        }
    }
}
