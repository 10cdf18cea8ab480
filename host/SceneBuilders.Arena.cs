using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace Troopers.Host
{
    /// <summary>
    /// The arena's screens as the inspector would set them up, and the prefabs that the base loads from Resources
    /// for the arena's fighters (the fighting soldier; the soldier with a weapon is the battle's), as blank prefabs
    /// carrying the components that the code finds on them.
    /// </summary>
    public static partial class SceneBuilders
    {
        private static GameObject arenaPrefabs;

        private static void RegisterArenaResources()
        {
            Engine.RegisterPrefab("Soldiers/MilitaryBase/FightingSoldier",
                () => ResourcePrefab("FightingSoldier", typeof(FightingAnimatedSoldier), typeof(FightingAnimatedSoldierView)));
        }

        /// <summary>A prefab that Resources gives: built inactive with its components.</summary>
        private static GameObject ResourcePrefab(string name, params Type[] components)
        {
            var prefab = new GameObject(name);
            prefab.SetActive(false);
            return AddComponents(prefab, components);
        }

        /// <summary>The base's five places of the fighting squad's soldiers (the slots' indexes 0 to 4), as the scene has them.</summary>
        private static void BuildFightersSlots()
        {
            var disposition = Built.Single(root => root.name == "PlayerSoldiersDisposition");
            Set(disposition.GetComponent<PlayerSoldiersDisposition>(), "fightersSlots", Enumerable.Range(0, 5).Select(index =>
            {
                var slot = Add(disposition, "FighterSlot" + index, typeof(ControlledSoldierSlot)).GetComponent<ControlledSoldierSlot>();
                var settings = new SlotSettings();
                typeof(SlotSettings).GetField("index", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, index);
                Set(slot, "slotSettings", settings);
                return slot;
            }).ToArray());
        }

        /// <summary>
        /// The arena squad editor: its view beside the screen's root (the cards that it gives back to the pool on
        /// hiding are still found in it), three squad slots ("squadSlot0".."squadSlot2"), the rating label's first value
        /// (the inspector's), and the trooper card and preset prefabs out of the scene (inactive; a card has a
        /// collider to be dragged by and a view transition).
        /// </summary>
        private static void BuildPvPSquadEditing(PvPFightingSquadEditingScreen screen)
        {
            var view = Get<PvPFightingSquadEditingView>(screen, "view");
            view.transform.SetParent(screen.transform, false);
            var squad = Get<FightingSquadView>(view, "fightingSquadView");
            Set(squad, "squadSlots", Enumerable.Range(0, 3).Select(i => Add(squad.gameObject, "squadSlot" + i, typeof(FightingSquadEditingSlotView), typeof(BoxCollider))
                .GetComponent<FightingSquadEditingSlotView>()).ToArray());
            foreach (FightingSquadEditingSlotView slot in Get<FightingSquadEditingSlotView[]>(squad, "squadSlots"))
            {
                Set(slot, "synergySkillViews", Enumerable.Range(0, 3).Select(i => Add(slot.gameObject, "synergy" + i, typeof(SoldierSynergySkillInteractiveView))
                    .GetComponent<SoldierSynergySkillInteractiveView>()).ToArray());
                Set(slot, "transitionItems", Enumerable.Range(0, 3).Select(i => Add(slot.gameObject, "synergyTransition" + i, typeof(BlankTransition))
                    .GetComponent<UITransition>()).ToArray());
            }

            Get<UILabel>(squad, "squadRatingLabel").text = "0";
            var card = Get<PvPSquadTrooperView>(screen, "pvpSquadTrooperView").gameObject;
            card.AddComponent<BoxCollider>();
            Add(card, "transition", typeof(UIViewTransition));
            card.SetActive(false);
            Get<PvPSquadPresetView>(screen, "pvpSquadPresetView").gameObject.SetActive(false);
        }

        /// <summary>
        /// The opponent's army preview: its view's panel (it fades) and a power view a soldier, its background plane's
        /// renderer and the opponent soldier slot prefab.
        /// </summary>
        private static void BuildOpponentArmyPreview(OpponentArmyPreviewScreen screen)
        {
            var slots = Get<OpponentArmySlotsController>(screen, "opponentSlotsController");
            Get<GameObject>(slots, "backgroundPlane").AddComponent<MeshRenderer>();
            var view = Get<OpponentArmyPreviewView>(screen, "view");
            view.gameObject.AddComponent<UIPanel>();
            Set(view, "powerViews", Enumerable.Range(0, 3).Select(i => Add(view.gameObject, "powerView" + i, typeof(UIPowerView)).GetComponent<UIPowerView>()).ToArray());
            Set(Get<OpponentSlotsCreator>(slots, "slotsCreator"), "slotPrefab", ArenaPrefab("OpponentSlot", typeof(HardCameraLinker), typeof(OpponentSoldierSlot)));
        }

        /// <summary>
        /// The arena rewards screen's milestone and ranking items (two milestones, two relative and two absolute
        /// brackets) and its two tabs ("milestonesTab", "rankingTab").
        /// </summary>
        private static void BuildArenaRewards(ArenaRewardsScreen screen)
        {
            var milestones = Get<ArenaMilestoneRewardView>(screen, "milestoneView");
            Set(milestones, "milestioneViews", Enumerable.Range(0, 2).Select(i => Add(milestones.gameObject, "milestone" + i, typeof(ArenaMilestoneRewardItemView))
                .GetComponent<ArenaMilestoneRewardItemView>()).ToArray());
            var ranking = Get<ArenaRankingRewardView>(screen, "rankingView");
            Set(ranking, "rankingViews", Enumerable.Range(0, 4).Select(i => Add(ranking.gameObject, "ranking" + i, typeof(ArenaRankingRewardItemView))
                .GetComponent<ArenaRankingRewardItemView>()).ToArray());
            Tabs(Get<UITabControl>(screen, "tabControl"), new[] { "milestonesTab", "rankingTab" });
        }

        /// <summary>
        /// The arena's pop-ups: the leaderboard's row prefab out of the scene, the player profile's three best soldiers' cards
        /// (an opponent's profile shows them), the UI camera that a reward's collection
        /// flies over (the overlay camera); and the scene's one pool of reward
        /// part views (its prefabs out of the scene), which every reward view of the base's screens and pop-ups
        /// draws from, awake before any screen shows.
        /// </summary>
        private static void BuildArenaPopups()
        {
            AddComponents(Built.Single(root => root.name == "UI Root"), typeof(UICamerasQueue), typeof(FadingUICamera));
            var pool = Root("RewardComponentViewsPool", typeof(RewardComponentViewsPool)).GetComponent<RewardComponentViewsPool>();
            Set(pool, "resourceViewPrefab", ArenaPrefab("ResourceRewardComponent", typeof(ResourceRewardComponentView)).GetComponent<ResourceRewardComponentView>());
            Set(pool, "inventoryItemViewPrefab", ArenaPrefab("InventoryItemRewardComponent", typeof(InventoryItemRewardComponentView)).GetComponent<InventoryItemRewardComponentView>());
            foreach (RewardView rewardView in Built.SelectMany(root => root.GetComponentsInChildren<RewardView>(true)).ToArray())
            {
                Set(rewardView, "viewsPool", pool);
            }

            var popups = Built.Single(root => root.name == "Popups");
            var list = Get<LeaderboardsListView>(Child(popups, "PopupLeaderboards").GetComponent<PopupLeaderboards>(), "view");
            Set(list, "itemPrefab", ArenaPrefab("LeaderboardItem", typeof(LeaderboardItemView)).GetComponent<LeaderboardItemView>());
            var profile = Child(popups, "PopupPlayerProfile").GetComponent<PopupPlayerProfile>();
            Set(profile, "bestSoldiers", Enumerable.Range(0, 3).Select(i => Add(profile.gameObject, "bestSoldier" + i, typeof(UITrooperCardWithRating))
                .GetComponent<UITrooperCardWithRating>()).ToArray());
        }

        /// <summary>A prefab: an object kept out of every scene (under an inactive holder that scene loads keep).</summary>
        private static GameObject ArenaPrefab(string name, params Type[] components)
        {
            if (arenaPrefabs == null)
            {
                arenaPrefabs = new GameObject("ArenaPrefabs");
                arenaPrefabs.SetActive(false);
                Object.DontDestroyOnLoad(arenaPrefabs);
            }

            return Add(arenaPrefabs, name, components);
        }
    }
}
