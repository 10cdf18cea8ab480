using System;
using System.Linq;
using System.Reflection;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace Troopers.Host
{
    /// <summary>
    /// The prefabs that the base loads from Resources for the arena's fighters (the fighting soldier and the
    /// soldier with a weapon), as blank prefabs carrying the components that the code finds on them.
    /// </summary>
    public static partial class SceneBuilders
    {
        private static GameObject arenaPrefabs;

        private static void RegisterArenaResources()
        {
            Engine.RegisterResource("Soldiers/MilitaryBase/FightingSoldier",
                () => ArenaPrefab("FightingSoldier", typeof(FightingAnimatedSoldier), typeof(FightingAnimatedSoldierView)));
            foreach (WeaponName weapon in Enum.GetValues(typeof(WeaponName)))
            {
                string name = "SoldierWith" + weapon;
                Engine.RegisterResource("Soldiers/SoldiersWithWeapons/" + name,
                    () => ArenaPrefab(name, typeof(Animator), typeof(SoldierAvatar), typeof(MecanimAnimLibrary), typeof(BulletLauncher)));
            }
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
