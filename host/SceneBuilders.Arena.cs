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
        private static void RegisterArenaResources()
        {
            Engine.RegisterPrefab("Soldiers/MilitaryBase/FightingSoldier",
                () => Prefab("FightingSoldier", typeof(FightingAnimatedSoldier), typeof(FightingAnimatedSoldierView)));
        }

        /// <summary>
        /// The arena squad editor: its view beside the screen's root, with the presets' parent in it (the cards that
        /// it and the presets give back to the pool on hiding are still found in them), three squad slots ("squadSlot0".."squadSlot2"), the squad's rating, the
        /// reserve grid as the soldier cards' parent and drop container, and the trooper card and preset prefabs out of
        /// the scene (inactive; a card has a collider to be dragged by and a view transition, and its rest timer and
        /// progress sit in its timer group, so that hiding the group hides them).
        /// </summary>
        private static void BuildPvPSquadEditing(PvPFightingSquadEditingScreen screen)
        {
            var view = Get<PvPFightingSquadEditingView>(screen, "view");
            view.transform.SetParent(screen.transform, false);
            Get<Transform>(screen, "presetViewsParent").SetParent(view.transform, false);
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

            SquadRating(squad);
            ReserveGrid(screen);
            var trooper = Get<PvPSquadTrooperView>(screen, "pvpSquadTrooperView");
            var timerGroup = Get<GameObject>(trooper, "timerGroup").transform;
            Get<Component>(trooper, "timerView").transform.SetParent(timerGroup, false);
            Get<Component>(trooper, "timerProgress").transform.SetParent(timerGroup, false);
            var card = trooper.gameObject;
            card.AddComponent<BoxCollider>();
            Add(card, "transition", typeof(UIViewTransition));
            card.SetActive(false);
            Get<PvPSquadPresetView>(screen, "pvpSquadPresetView").gameObject.SetActive(false);
        }

        /// <summary>
        /// The opponent's army preview: its view's panel (it fades) and a power view a soldier, its background plane's
        /// renderer and the opponent soldier slot prefab (its interactive object linked to the camera that the slot
        /// is given), the slots standing before that camera as the base's reserve soldiers do.
        /// </summary>
        private static void BuildOpponentArmyPreview(OpponentArmyPreviewScreen screen)
        {
            var slots = Get<OpponentArmySlotsController>(screen, "opponentSlotsController");
            Get<GameObject>(slots, "backgroundPlane").AddComponent<MeshRenderer>();
            var view = Get<OpponentArmyPreviewView>(screen, "view");
            view.gameObject.AddComponent<UIPanel>();
            Set(view, "powerViews", Enumerable.Range(0, 3).Select(i => Add(view.gameObject, "powerView" + i, typeof(UIPowerView)).GetComponent<UIPowerView>()).ToArray());
            var creator = Get<OpponentSlotsCreator>(slots, "slotsCreator");
            Get<Transform>(creator, "slotsParent").position = new Vector3(4f, 0f, 10f);
            var slot = Prefab("OpponentSlot", typeof(HardCameraLinker), typeof(OpponentSoldierSlot));
            Set(Touchable(Get<TapInteractiveObject>(slot.GetComponent<OpponentSoldierSlot>(), "interactiveObject")), "cameraLinker", slot.GetComponent<HardCameraLinker>());
            Set(creator, "slotPrefab", slot);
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
        /// The arena's pop-ups: the leaderboard's row prefab out of the scene, the UI camera that a reward's collection
        /// flies over (the overlay camera); and the scene's one pool of reward
        /// part views (its prefabs out of the scene), which every reward view of the base's screens and pop-ups
        /// draws from, awake before any screen shows.
        /// </summary>
        private static void BuildArenaPopups()
        {
            AddComponents(Built.Single(root => root.name == "UI Root"), typeof(FadingUICamera));
            var pool = Root("RewardComponentViewsPool", typeof(RewardComponentViewsPool)).GetComponent<RewardComponentViewsPool>();
            Set(pool, "resourceViewPrefab", Prefab("ResourceRewardComponent", typeof(ResourceRewardComponentView)).GetComponent<ResourceRewardComponentView>());
            Set(pool, "inventoryItemViewPrefab", Prefab("InventoryItemRewardComponent", typeof(InventoryItemRewardComponentView)).GetComponent<InventoryItemRewardComponentView>());
            foreach (RewardView rewardView in Built.SelectMany(root => root.GetComponentsInChildren<RewardView>(true)).ToArray())
            {
                Set(rewardView, "viewsPool", pool);
            }

            var popups = Built.Single(root => root.name == "Popups");
            var list = Get<LeaderboardsListView>(Child(popups, "PopupLeaderboards").GetComponent<PopupLeaderboards>(), "view");
            Set(list, "itemPrefab", Prefab("LeaderboardItem", typeof(LeaderboardItemView)).GetComponent<LeaderboardItemView>());
        }
    }
}
