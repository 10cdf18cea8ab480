using System;
using System.Linq;
using Dranera.Troopers.Common;
using Xunit;

namespace Troopers.Tests.Army
{
    /// <summary>
    /// The army's jobs, each from the start as a new player meets them: registered on the registration
    /// screen, on the base overview with three common soldiers (the Sniper rated first in the trooper
    /// list), two common training badges, a tier 1 medal, a pair of boots, two helmets and a common
    /// draft card, 5000 cash.
    /// </summary>
    public sealed class ArmyJobsTests
    {
        private const string Preview = "screen PlayerSoldierPreviewScreen";

        [Fact]
        public void TheTrooperListShowsTheArmyByRatingAndTheSignaturesStillToCollect()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("trooperListButton");

                player.RunUntil(() => player.Screen.Contains("screen TrooperListScreen"), "the trooper list");
                Shows(player, "\"Sniper\" \"18\" \"Commando\" \"11\" \"Rambo\" \"10\"");
                Shows(player, "\"Paramedic\"");
                player.Tap("TrooperListScreen/cancelButton");
                player.RunUntil(() => player.Screen.Contains("screen BaseOverviewScreen"), "the base overview again");
            }
        }

        [Fact]
        public void ASoldiersPreviewShowsItsStatsRankAndWeaponAndSwitchesToAnotherSoldier()
        {
            using (var player = new NewPlayer())
            {
                OpenFirstSoldier(player);

                Shows(player, "\"Sniper\" \"Sniper\" \"Common\" \"Health\" \"86\" \"Defense\" \"4\" \"Attack\" \"22\" \"Speed\" \"11\" \"18\" \"Private\" \"Level [ffffff]1[-]/5\"");
                // The Sniper stands last in the line of the base's soldiers, the Commando before it; the
                // soldiers switch once the camera has come to the Sniper.
                player.RunUntil(() => Singleton<MilitaryBaseCameraManager>.Instance.CanNavigate, "the camera at the soldier");
                player.Tap("soldierSwitcherView/switchBackwardButton");
                player.RunUntilShown("108");
                Shows(player, "\"Commando\" \"Commando\" \"Common\" \"Health\" \"108\"");
                player.Tap("soldierRankView/button");
                player.RunUntil(() => player.Screen.Contains("popup PopupRankInfo"), "the rank info");
                player.Tap("PopupRankInfo/closeButton");
                player.RunUntil(() => !player.Screen.Contains("popup PopupRankInfo"), "the rank info closed");
                player.Tap("soldierSkillsView/weaponSkillView/button");
                player.RunUntil(() => player.Screen.Contains("popup PopupSkillInfo"), "the weapon's info");
                Shows(player, "\"Accuracy\" \"[ffffff]80%\"");
                Shows(player, "\"AK-47\"");
            }
        }

        [Fact]
        public void TrainingWithBothBadgesTakesTheSoldierToItsNextLevel()
        {
            using (var player = new NewPlayer())
            {
                OpenFirstSoldier(player);

                player.Tap("inventoryBadgesView/viewsPivot/00 BadgeView/holdButton/targetButton");
                player.Tap("inventoryBadgesView/viewsPivot/00 BadgeView/holdButton/targetButton");
                player.RunUntilShown("200");
                player.Tap("soldierTrainingView/priceConsumeConfirmation/button");

                player.RunUntilShown("Level [ffffff]2[-]/5");
                player.RunUntilShown("4800");
                Shows(player, "\"Health\" \"93\"");
                player.RunUntil(() => Sniper(player).Experience == 100 && player.OnServer.Cash == 4800, "the server's training");
                Assert.Equal(0, player.OnServer.CountItems(new BasicTrainingBadgeIdentity(Rarity.Common)));
            }
        }

        [Fact]
        public void RankingUpAtTheRanksLastLevelSpendsTheMedalAndCash()
        {
            using (var player = new NewPlayer())
            {
                // The new player's soldiers are at their first level: the Sniper is given the
                // rank's last level on the server, and the game refreshes its state from there.
                Sniper(player).Experience = 1000;
                Refresh(player, () => player.Game.Player.Army.GetSoldiers().Any(soldier => soldier.Progress.Experience == 1000));
                OpenFirstSoldier(player);

                player.Tap("rankUpView/priceConsumeConfirmation/button");

                player.RunUntilShown("Corporal");
                player.RunUntil(() => Sniper(player).Rank == SoldierRank.Corporal, "the server's rank-up");
                Assert.Equal(4500, player.OnServer.Cash);
                Assert.Equal(0, player.OnServer.CountItems(new BasicMedalIdentity(MedalTier.Tier1)));
            }
        }

        [Fact]
        public void AHelmetIsEquippedUpgradedAndRemovedAgain()
        {
            using (var player = new NewPlayer())
            {
                // An upgrade takes two more of the item: the new player has one spare helmet, and is
                // given another on the server, from where the game refreshes its state.
                player.OnServer.AddItem(Helmet(0), 1);
                Refresh(player, () => player.Game.Player.GetInventoryAccess<EquipmentItem>().GetCount(item => item.Identity.IsIdentical(Helmet(0))) == 3);
                OpenFirstSoldier(player);

                player.Tap("workshopView/equipmentGroupsView/viewsPivot/0002 GroupView/button");
                player.RunUntilShown("BKB helmet");
                player.Tap("PopupEquipmentInfo/view/setButton");
                player.RunUntil(() => Sniper(player).Equipped.ContainsKey(EquipmentItemClass.Helmet), "the helmet on the server");
                player.Tap("soldierEquipmentView/slots1/equipmentItemPivot/itemViewPrefab/button");
                player.RunUntilShown("2/2");
                player.Tap("PopupEquipmentInfo/view/upgradePriceConsumeConfirmation/button");
                player.RunUntil(() => Sniper(player).Equipped[EquipmentItemClass.Helmet].ItemLevel == 1, "the upgraded helmet on the server");
                Assert.Equal(0, player.OnServer.CountItems(Helmet(0)));
                player.Tap("PopupEquipmentInfo/view/removePriceConsumeConfirmation/button");

                player.RunUntil(() => !Sniper(player).Equipped.Any(), "the helmet off on the server");
                Assert.Equal(1, player.OnServer.CountItems(Helmet(1)));
            }
        }

        [Fact]
        public void SalvagingAnUpgradedHelmetTakesItFromTheWorkshop()
        {
            using (var player = new NewPlayer())
            {
                // Only upgraded items that no soldier wears can be salvaged: the player is given an
                // upgraded helmet on the server, from where the game refreshes its state.
                player.OnServer.AddItem(Helmet(1), 1);
                Refresh(player, () => player.Game.Player.GetInventoryAccess<EquipmentItem>().GetCount(item => item.Identity.IsIdentical(Helmet(1))) == 1);
                OpenFirstSoldier(player);

                player.Tap("workshopView/equipmentGroupsView/viewsPivot/0001 GroupView/button");
                player.RunUntilShown("BKB helmet");
                player.Tap("PopupEquipmentInfo/view/salvageButton");
                player.RunUntilShown("Salvage this item? It will be gone for good.");
                player.Tap("PopupOptionSelection/redButton");

                player.RunUntil(() => player.OnServer.CountItems(Helmet(1)) == 0, "the helmet salvaged on the server");
                // The salvaged helmet gives back plain helmets, and the workshop shows them with the boots.
                Assert.Equal(4, player.OnServer.CountItems(Helmet(0)));
                player.RunUntilShown("x4");
                Shows(player, "\"Level [ffffff]1[-]/5\" \"x1\" \"x4\"");
            }
        }

        [Fact]
        public void RecruitingWithTheDraftCardAddsASoldierToTheArmy()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("recruitmentButton");
                player.RunUntil(() => player.Screen.Contains("screen RecruitmentScreen"), "the recruitment screen");

                player.Tap("RecruitmentScreen/openAllButton");

                player.RunUntil(() => player.OnServer.Soldiers.Count == 4, "the recruit on the server");
                player.RunUntil(() => player.Game.Player.Army.GetSoldiers().Count() == 4, "the recruit in the army");
                player.RunUntil(() => player.Screen.Contains("popup PopupRecruitedSoldiers"), "the recruited soldiers");
                Shows(player, "\"" + player.OnServer.Soldiers.Last().Signature.Class + "\"");
                player.Tap("PopupRecruitedSoldiers/collectButton");
                player.RunUntil(() => !player.Screen.Contains("popup PopupRecruitedSoldiers"), "the recruit collected");
                Assert.Equal(0, player.OnServer.CountItems(new DraftCardIdentity(DraftCardName.Common)));
            }
        }

        /// <summary>C7: a single draft card tapped reveals its recruit, after which the top panel and the screen's input are back.</summary>
        [Fact]
        public void ASingleDraftCardRevealsItsRecruitAndTheScreenLeadsBackToTheBase()
        {
            using (var player = new NewPlayer())
            {
                player.Tap("recruitmentButton");
                player.RunUntil(() => player.Screen.Contains("screen RecruitmentScreen"), "the recruitment screen");

                player.Tap("layout/Common/itemButton");

                player.RunUntil(() => player.Game.Player.Army.GetSoldiers().Count() == 4, "the recruit in the army");
                player.RunUntil(() => Singleton<TopPanelPresenter>.Instance.IsVisible, "the top panel back after the reveal");
                player.Tap("RecruitmentScreen/backButton");
                player.RunUntil(() => player.Screen.Contains("screen BaseOverviewScreen"), "the way back to the base");
                Assert.Equal(4, player.OnServer.Soldiers.Count);
            }
        }

        // The rules these jobs rest on, where the client's callers and the shared library differ.

        [Fact]
        public void TheLevelInRankCountsFromTheRanksFirstLevelByTheSoldiersExperience()
        {
            var soldiers = new SoldierConfiguration(GameData().GameConfig);

            Assert.Equal(0, soldiers.GetLevelInRank(Rarity.Common, SoldierRank.Private, 0));
            Assert.Equal(1, soldiers.GetLevelInRank(Rarity.Common, SoldierRank.Private, 100));
            Assert.Equal(4, soldiers.GetLevelInRank(Rarity.Common, SoldierRank.Private, 1000));
            Assert.Equal(0, soldiers.GetLevelInRank(Rarity.Common, SoldierRank.Corporal, 1500));
        }

        [Fact]
        public void AWeaponsAttackIsTheSoldiersAttackByItsAttackFactorAndStatsItLacksReadAsNone()
        {
            var data = GameData();
            var skills = new SkillsConfiguration(data.GameConfig, data.PresentationConfig, new SoldierConfiguration(data.GameConfig));
            AttackStats minigun = data.GameConfig.AttackSkillsConfig.First(item => item.SkillName == SkillName.MachineMinigun && item.SkillLevel == 1).AttackStats;

            Assert.Equal(100 * minigun.AttackFactor, skills.GetWeaponAttackValue(SkillName.MachineMinigun, 1, 100), 6);
            Assert.False(minigun.HasStat(AttackStat.Clip));
            Assert.Equal(0, minigun[AttackStat.Damage]);
            Assert.Same(StatImpact.Empty, AttackStatsImpact.Empty[AttackStat.Clip]);
        }

        private static global::GameServer.GameData GameData()
        {
            return new global::GameServer.GameData(global::GameServer.GameData.FindConfigurationDirectory(AppContext.BaseDirectory));
        }

        private static EquipmentItemIdentity Helmet(int level)
        {
            return new EquipmentItemIdentity(EquipmentItemName.BKBHelmet, Rarity.Common, level);
        }

        /// <summary>The game's own refresh of its state from the server, back to the base overview.</summary>
        private static void Refresh(NewPlayer player, Func<bool> refreshed)
        {
            player.Game.RefreshState();
            player.RunUntil(() => player.Screen.Contains("screen BaseOverviewScreen") && refreshed(), "the refreshed base");
        }

        private static void Shows(NewPlayer player, string text)
        {
            Assert.True(player.Screen.Contains(text), "Not shown: " + text + Environment.NewLine + player.Screen);
        }

        /// <summary>The trooper list's first card: the Sniper, the best rated soldier.</summary>
        private static void OpenFirstSoldier(NewPlayer player)
        {
            player.Tap("trooperListButton");
            player.Tap("0000 Soldier/button");
            player.RunUntil(() => player.Screen.Contains(Preview), "the soldier's preview");
        }

        private static global::GameServer.PlayerState.SoldierState Sniper(NewPlayer player)
        {
            return player.OnServer.Soldiers.Single(soldier => soldier.Signature.Class == SoldierClass.Sniper);
        }
    }
}
