/*
 * Builds card views for a chest reward and keeps finished views for reuse. GetChestCards walks the
 * reward's components. Cash, Gold and Experience each get one resource view valued from the
 * reward, and any other component gets one inventory view for each item stack in the reward.
 * Resource views come from an ObjectPool. Inventory views are kept as inactive GameObjects under
 * poolRoot and matched by rarity, and a prefab is instantiated when none fits. PutView routes a
 * returned view back to the store for its type.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public class ChestCardViewsPool : MonoBehaviour
{
    [Tooltip("Pivot of all views in the pool.")]
    [SerializeField]
    private Transform poolRoot;
    [SerializeField]
    private ResourceChestCardView resourceChestCardView;
    [SerializeField]
    private InventoryItemChestCardView commonInventoryItemChestCardView;
    [SerializeField]
    private InventoryItemChestCardView uncommonInventoryItemChestCardView;
    [SerializeField]
    private InventoryItemChestCardView rareInventoryItemChestCardView;
    [SerializeField]
    private InventoryItemChestCardView epicInventoryItemChestCardView;
    [SerializeField]
    private InventoryItemChestCardView legendaryInventoryItemChestCardView;

    /// <summary>
    /// Created in Awake, so resource views can be taken only after this component has awoken.
    /// </summary>
    private ObjectPool<ResourceChestCardView> resourceViewsPool;
    /// <summary>
    /// Inactive inventory views of any rarity waiting for reuse; a view leaves this list while it
    /// is handed out.
    /// </summary>
    private List<GameObject> viewsPool = new List<GameObject>(5);

    private void Awake()
    {
        resourceViewsPool = new ObjectPool<ResourceChestCardView>(resourceChestCardView, poolRoot);
    }

    public IList<ChestCardView> GetChestCards(ApplicableReward applicableReward)
    {
        var rewardComponents = applicableReward.Components;
        var chestCardViews = new List<ChestCardView>();
        foreach (VisualizableRewardComponent rewardComponent in rewardComponents)
        {
            // applicableReward.Value supplies the amounts and items for every component.
            chestCardViews.AddRange(GetComponentViews(rewardComponent, applicableReward.Value));
        }
        return chestCardViews;
    }

    public ChestCardView GetResourceChestCardView()
    {
        return resourceViewsPool.GetObject();
    }

    public InventoryItemChestCardView GetInventoryItemChestCardView(Dranera.Troopers.Common.Rarity rarity)
    {
        return GetInventoryItemView(rarity);
    }

    public void PutView(ChestCardView view)
    {
        // A view matching neither subtype is not stored anywhere.
        var numericView = view as ResourceChestCardView;
        if (numericView != null)
        {
            resourceViewsPool.PutObject(numericView);
        }

        var itemView = view as InventoryItemChestCardView;
        if (itemView != null)
        {
            PutInventoryItemView(view.gameObject);
        }
    }

    /// <summary>
    /// Parents the view under poolRoot at the origin and deactivates it, so it stays hidden until
    /// reused.
    /// </summary>
    private void PutInventoryItemView(GameObject viewGo)
    {
        viewsPool.Add(viewGo);
        viewGo.transform.Anchor(poolRoot, PivotInfo.Origin);
        viewGo.transform.localPosition = Vector3.zero;
        viewGo.SetActive(false);
    }

    private bool TryGetInventoryItemViewFromPool(out InventoryItemChestCardView view, Dranera.Troopers.Common.Rarity rarity)
    {
        view = null;
        foreach (var viewGo in viewsPool)
        {
            InventoryItemChestCardView storedView = viewGo.GetComponent<InventoryItemChestCardView>();
            // Unity's bool conversion skips entries whose component is missing or destroyed, and
            // the first view with the requested rarity is taken.
            if (storedView && storedView.Rarity == rarity)
            {
                view = storedView;
                return true;
            }
        }
        return false;
    }

    private InventoryItemChestCardView GetInventoryItemView(Dranera.Troopers.Common.Rarity rarity)
    {
        InventoryItemChestCardView result;
        if (!TryGetInventoryItemViewFromPool(out result, rarity))
        {
            // A new view is pooled first, which parents and deactivates it, so both paths end in
            // the same removal and activation below.
            result = LoadInventoryItemView(rarity);
        }

        // Removing the view from the list keeps it from being handed out twice while it is in use.
        viewsPool.Remove(result.gameObject);
        result.gameObject.SetActive(true);
        return result;
    }

    private InventoryItemChestCardView LoadInventoryItemView(Dranera.Troopers.Common.Rarity rarity)
    {
        GameObject viewPrefab = GetInventoryItemPrefab(rarity);
        var viewGo = (GameObject)Instantiate(viewPrefab);
        var view = viewGo.GetComponent<InventoryItemChestCardView>();
        PutInventoryItemView(viewGo);
        return view;
    }

    /// <summary>
    /// Maps each listed rarity to its serialized prefab; any other value gives null.
    /// </summary>
    private GameObject GetInventoryItemPrefab(Dranera.Troopers.Common.Rarity rarity)
    {
        if (rarity == Dranera.Troopers.Common.Rarity.Common)
        {
            return commonInventoryItemChestCardView.gameObject;
        }
        if (rarity == Dranera.Troopers.Common.Rarity.Uncommon)
        {
            return uncommonInventoryItemChestCardView.gameObject;
        }
        if (rarity == Dranera.Troopers.Common.Rarity.Rare)
        {
            return rareInventoryItemChestCardView.gameObject;
        }
        if (rarity == Dranera.Troopers.Common.Rarity.Epic)
        {
            return epicInventoryItemChestCardView.gameObject;
        }
        if (rarity == Dranera.Troopers.Common.Rarity.Legendary)
        {
            return legendaryInventoryItemChestCardView.gameObject;
        }
        return null;
    }

    private IList<ChestCardView> GetComponentViews(VisualizableRewardComponent rewardComponent, PlayerReward reward)
    {
        if (IsNumericRewardComponent(rewardComponent))
        {
            return GetNumericRewardComponentViews(rewardComponent, reward);
        }
        // Every component except Cash, Gold and Experience counts as inventory items, and the
        // component itself is not passed on, so each such component yields views for all of the
        // reward's item stacks.
        return GetNonNumericRewardComponentViews(reward);
    }

    private bool IsNumericRewardComponent(VisualizableRewardComponent rewardComponent)
    {
        return rewardComponent == VisualizableRewardComponent.Cash
            || rewardComponent == VisualizableRewardComponent.Gold
            || rewardComponent == VisualizableRewardComponent.Experience;
    }

    private IList<ChestCardView> GetNumericRewardComponentViews(VisualizableRewardComponent rewardComponent, PlayerReward reward)
    {
        // The pool returns a ChestCardView, cast here so the resource Setup overload that takes
        // the component can be called.
        var resourceView = GetResourceChestCardView() as ResourceChestCardView;

        // The display name comes from the component's own localization key in the PopupMisc table.
        var locKey = rewardComponent.GetLocalizationKey();
        var locName = Loc.GetTranslation("PopupMisc", locKey);

        resourceView.Setup(rewardComponent.GetSpriteName(), locName, GetRewardNumericValue(rewardComponent, reward), rewardComponent);
        return new ChestCardView[] { resourceView };
    }

    private IList<ChestCardView> GetNonNumericRewardComponentViews(PlayerReward reward)
    {
        return GetInventoryItemsComponentViews(reward);
    }

    private IList<ChestCardView> GetInventoryItemsComponentViews(PlayerReward reward)
    {
        // Each stack becomes one card: its prefab depends on the stack's rarity and its count is
        // the stack size.
        IList<InventoryItemStack<IInventoryItem>> itemsStacks = GetRewardedInventoryItemStacks(reward);
        List<ChestCardView> resultViews = new List<ChestCardView>(itemsStacks.Count);
        foreach (var itemStack in itemsStacks)
        {
            InventoryItemChestCardView view = GetInventoryItemChestCardView(GetInventoryItemStackRarity(itemStack));
            view.Setup(InventoryUtils.GetSpriteName(itemStack.Item), GetInventoryItemStackName(itemStack), itemStack.Count, GetInventoryItemDescription(itemStack));
            resultViews.Add(view);
        }

        return resultViews;
    }

    private IList<InventoryItemStack<IInventoryItem>> GetRewardedInventoryItemStacks(PlayerReward reward)
    {
        var items = new List<InventoryItemStack<IInventoryItem>>();
        foreach (var itemStack in reward.InventoryItems)
        {
            // Turns each reward entry's identity into a concrete item paired with its count.
            var item = itemStack.ItemIdentity.ToItem();
            var stack = new InventoryItemStack<IInventoryItem>(item, itemStack.ItemsCount);
            items.Add(stack);
        }

        return items;
    }

    /// <summary>
    /// Throws for any component outside the three numeric ones; GetComponentViews calls this only
    /// after IsNumericRewardComponent has passed.
    /// </summary>
    private int GetRewardNumericValue(VisualizableRewardComponent rewardComponent, PlayerReward reward)
    {
        switch (rewardComponent)
        {
            case VisualizableRewardComponent.Cash:
                return reward.Cash;
            case VisualizableRewardComponent.Gold:
                return reward.Gold;
            case VisualizableRewardComponent.Experience:
                return reward.Experience;
            default:
                throw new System.ArgumentException(string.Format("Reward component {0} is not considered as numeric.", rewardComponent));
        }
    }

    /// <summary>
    /// Picks the card title by testing the item type in order, so the first matching type wins; an
    /// unmatched item gets an empty title.
    /// </summary>
    private string GetInventoryItemStackName(InventoryItemStack<IInventoryItem> itemStack)
    {
        if (itemStack.Item is EquipmentItem)
        {
            return EquipmentLocUtils.GetLocalizedName(((EquipmentItem)itemStack.Item).Name);
        }
        if (itemStack.Item is TrainingBadge)
        {
            return ((TrainingBadge)itemStack.Item).ToString();
        }
        if (itemStack.Item is ConsumableItem)
        {
            Dranera.Troopers.Common.ConsumableItemName consumableName = ((ConsumableItem)itemStack.Item).Name;
            // Draft and energy refills share the refill popup header as their title, and other
            // consumables use their own localized name.
            if (consumableName == Dranera.Troopers.Common.ConsumableItemName.DraftRefill || consumableName == Dranera.Troopers.Common.ConsumableItemName.EnergyRefill)
            {
                return Loc.GetTranslation("PopupEnergyRefill", Constants.LocKeys.Popups.EnergyRefill.HEADER);
            }
            return consumableName.GetLocalizedName();
        }
        if (itemStack.Item is Chest)
        {
            return ((Chest)itemStack.Item).Name.ToString();
        }
        if (itemStack.Item is DraftCardPart)
        {
            return Loc.GetTranslation("PopupMisc", "DraftCardPartRewardItemHint\uFEFF");
        }
        if (itemStack.Item is DraftCard)
        {
            return Loc.GetTranslation("PopupMisc", "DraftCardRewardItemHint\uFEFF");
        }
        if (itemStack.Item is Medal)
        {
            return ((Medal)itemStack.Item).GetLocalizedName();
        }
        if (itemStack.Item is MedalPart)
        {
            return ((MedalPart)itemStack.Item).GetLocalizedName();
        }
        return string.Empty;
    }

    /// <summary>
    /// Subtitle under the name. For an EnergyRefill consumable the title is the refill header and
    /// this returns the consumable's own name. Any other consumable gets an empty subtitle, and any
    /// unmatched type falls back to the Common rarity name.
    /// </summary>
    private string GetInventoryItemDescription(InventoryItemStack<IInventoryItem> itemStack)
    {
        if (itemStack.Item is EquipmentItem)
        {
            return ((EquipmentItem)itemStack.Item).Rarity.GetLocalizedName();
        }
        if (itemStack.Item is TrainingBadge)
        {
            return ((TrainingBadge)itemStack.Item).Rarity.GetLocalizedName();
        }
        if (itemStack.Item is DraftCard)
        {
            return ((DraftCard)itemStack.Item).Identity.Name.GetLocalizedName();
        }
        if (itemStack.Item is DraftCardPart)
        {
            return ((DraftCardPart)itemStack.Item).Identity.Name.GetLocalizedName();
        }
        if (itemStack.Item is ConsumableItem)
        {
            Dranera.Troopers.Common.ConsumableItemName consumableName = ((ConsumableItem)itemStack.Item).Name;
            if (consumableName == Dranera.Troopers.Common.ConsumableItemName.DraftRefill || consumableName == Dranera.Troopers.Common.ConsumableItemName.EnergyRefill)
            {
                return consumableName.GetLocalizedName();
            }
            return string.Empty;
        }
        return Dranera.Troopers.Common.Rarity.Common.GetLocalizedName();
    }

    /// <summary>
    /// Only equipment and training badges carry a rarity of their own. Every other item uses the
    /// Common prefab, so an EnergyRefill stack, for example, goes on the common card.
    /// </summary>
    private Dranera.Troopers.Common.Rarity GetInventoryItemStackRarity(InventoryItemStack<IInventoryItem> itemStack)
    {
        if (itemStack.Item is EquipmentItem)
        {
            return ((EquipmentItem)itemStack.Item).Rarity;
        }
        if (itemStack.Item is TrainingBadge)
        {
            return ((TrainingBadge)itemStack.Item).Rarity;
        }
        return Dranera.Troopers.Common.Rarity.Common;
    }
}
