using System;
using System.Linq;
using System.Reflection;
using Dranera.Troopers.Common;
using UnityEngine;

namespace Troopers.Host
{
    /// <summary>
    /// The shop's and the workbench's insides as the inspector would set them: in the shop pop-up a tab
    /// and a section view for each shop section, and the pool of product tiles from which every section
    /// takes its tiles (one prefab of each tile type, kept inactive); the buy pop-ups' buttons and
    /// cards; the workbench's chests and cards; and what the prefabs wire within themselves.
    /// </summary>
    public static partial class SceneBuilders
    {
        private static readonly Type[] ShopProductViews =
        {
            typeof(CashProductView), typeof(GoldProductView), typeof(GoldOfferProductView), typeof(UnlimitedPaidChestProductView),
            typeof(FreeChestProductView), typeof(ChestAdProductView), typeof(PaidDraftCardProductView), typeof(FreeDraftCardProductView),
            typeof(EquipmentItemProductView), typeof(OfferProductView), typeof(DraftCardOfferProductView)
        };

        /// <summary>
        /// The shop pop-up; the draft card pop-up's buttons, one for each number of cards sold at once, and
        /// its cards of the soldiers that a draft card may bring; the equipment pop-up's stacked item.
        /// </summary>
        private static void BuildShop(GameObject popups)
        {
            var summon = Child(Child(popups, "PopupBuyDraftCard"), "view").GetComponent<PremiumSummonView>();
            Set(summon, "optionButtons", Enumerable.Range(0, 2).Select(i => Add(summon.gameObject, "optionButton" + i, typeof(PriceButton)).GetComponent<PriceButton>()).ToArray());
            Set(summon, "optionAmountLabels", Enumerable.Range(0, 2).Select(i => Add(summon.gameObject, "optionAmountLabel" + i, typeof(UILabel)).GetComponent<UILabel>()).ToArray());
            var chances = Child(summon.gameObject, "chanceInfoView").GetComponent<SummonSoldierChanceInfoView>();
            Set(chances, "trooperCards", Enumerable.Range(0, 3).Select(i => Add(chances.gameObject, "trooperCard" + i, typeof(UITrooperCard)).GetComponent<UITrooperCard>()).ToArray());
            var buyEquipment = Child(popups, "PopupBuyEquipment").GetComponent<PopupBuyEquipment>();
            foreach (var part in new[] { "buyOneLabel", "buyOnePrice", "buyAllLabel", "buyAllPrice" })
            {
                // The buy buttons and their labels are inside the buttons' root, which the sold-out view hides.
                Get<Component>(buyEquipment, part).transform.SetParent(Get<GameObject>(buyEquipment, "buttonsRoot").transform, false);
            }

            var stackedItem = Child(Child(Child(popups, "PopupBuyEquipment"), "itemsStackView"), "itemStackSource");
            AddComponents(stackedItem, typeof(UIPanel), typeof(CollectFx));
            stackedItem.SetActive(false);
            var popupShop = Child(popups, "PopupShop");
            var switcher = Child(popupShop, "shopSections").GetComponent<ShopSectionsSwitcher>();
            var prefabs = Add(popupShop, "productViewPrefabs");
            prefabs.SetActive(false);
            var poolItems = ShopProductViews.Select(type => Assign(new PoolItem(), "cacheObject", Add(prefabs, type.Name, type).GetComponent(type))).ToArray();
            foreach (var tile in prefabs.GetComponentsInChildren<ShopProductView>(true))
            {
                // The tile's mark of a new arrival reads NEW.
                Add(Get<GameObject>(tile, "newIndicator"), "newLabel", typeof(UILabel)).GetComponent<UILabel>().text = "NEW";
            }

            // The equipment tile's price view is inside its price root, and its sold-out root holds the "Sold Out" label.
            var equipmentTile = prefabs.GetComponentInChildren<EquipmentItemProductView>(true);
            Get<Component>(equipmentTile, "priceView").transform.SetParent(Get<Transform>(equipmentTile, "priceRoot"), false);
            Add(Get<Transform>(equipmentTile, "soldOutRoot").gameObject, "soldOutLabel", typeof(UILabel)).GetComponent<UILabel>().text = "Sold Out";

            var sections = Enum.GetValues(typeof(ShopSection)).Cast<ShopSection>().ToArray();
            var views = sections.Select(section =>
            {
                var view = Add(switcher.gameObject, section + "Section", typeof(ShopSectionProductsView)).GetComponent<ShopSectionProductsView>();
                Set(view, "section", section);
                var setup = Child(view.gameObject, "productsSetup");
                Set(Child(setup, "pool").GetComponent<ShopProductViewsPool>(), "productViewPoolItems", poolItems);
                view.gameObject.SetActive(false);
                return view;
            }).ToArray();
            Set(switcher, "sectionViews", views);
            Type tabType = typeof(ShopSectionsSwitcher).GetNestedType("SectionTab", BindingFlags.NonPublic);
            var tabs = Array.CreateInstance(tabType, sections.Length);
            for (int i = 0; i < sections.Length; i++)
            {
                var tab = Assign(Activator.CreateInstance(tabType, true), "section", sections[i]);
                tabs.SetValue(Assign(tab, "button", Add(switcher.gameObject, sections[i] + "Tab", typeof(UIEventButton)).GetComponent<UIEventButton>()), i);
            }

            Set(switcher, "tabs", tabs);
        }

        /// <summary>
        /// The workbench's chests, one prefab for each chest name, kept inactive and pooled by name; the
        /// cards dealt from a chest have their clip of being brought in.
        /// </summary>
        private static void BuildWorkbench(GameObject workbench)
        {
            var prefabs = Add(workbench, "chestPrefabs");
            prefabs.SetActive(false);
            var poolItems = Enum.GetValues(typeof(ChestName)).Cast<ChestName>()
                .Select(name => Assign(new PoolItem(), "cacheObject", Add(prefabs, "Chest" + name, typeof(ChestView)).GetComponent<ChestView>())).ToArray();
            Set(workbench.GetComponent<WorkbenchController>(), "objectsPrefabs", poolItems);
            var cards = Child(Child(workbench, "cardsDeckAnimationController"), "chestCardViewsPool");
            foreach (var card in cards.GetComponentsInChildren<ChestCardView>(true))
            {
                // The card's clip of being brought in, which the deck waits for before the next card.
                Get<Animation>(card, "animationComponent").clip = new AnimationClip { name = "Papercase_tap", length = 1f };
            }
        }

        /// <summary>
        /// A numeric value's prefab plays its counting effect. The workbench's chest stack is a prefab, not shown.
        /// </summary>
        private static void WirePrefabs()
        {
            foreach (var workbench in Built.SelectMany(root => root.GetComponentsInChildren<WorkbenchView>(true)))
            {
                Get<Component>(workbench, "chestPrefab").gameObject.SetActive(false);
            }

            foreach (var view in Built.SelectMany(root => root.GetComponentsInChildren<UINumericValueView>(true)))
            {
                CountingEffect(Get<UIEffect>(view, "animatedValueFx"), Get<UIEffectsPlayback>(view, "effectsPlayback"));
            }
        }

        /// <summary>The counter, counting along an ease in and out, is the one effect of the playback.</summary>
        private static void CountingEffect(UIEffect effect, UIEffectsPlayback playback)
        {
            Set(effect, "animationCurve", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
            Set(playback, "effects", new[] { effect });
        }
    }
}
