/*
 * Builds the views for a reward's parts from two object pools made in Awake, one for resource
 * views and one for item views, and returns them to the matching pool. GetViews walks the
 * components in order and expands the items component into one view per item stack; GetViewsCount
 * gives the same total without taking views. PutViews sorts by type, so any view that is not a
 * resource view goes to the item pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gives the views of a reward's parts, one per resource and one per item stack, and takes them
/// back for reuse.
/// </summary>
public sealed class RewardComponentViewsPool : MonoBehaviour
{
    [SerializeField]
    private ResourceRewardComponentView resourceViewPrefab;

    [SerializeField]
    private InventoryItemRewardComponentView inventoryItemViewPrefab;

    [Tooltip("Parent of the views waiting in the pool.")]
    [SerializeField]
    private Transform poolRoot;

    private ObjectPool<ResourceRewardComponentView> resourceViews;
    private ObjectPool<InventoryItemRewardComponentView> inventoryItemViews;

    /// <summary>
    /// The pools exist only after Awake, so GetViews and PutViews must not run before it.
    /// </summary>
    private void Awake()
    {
        resourceViews = new ObjectPool<ResourceRewardComponentView>(resourceViewPrefab, poolRoot);
        inventoryItemViews = new ObjectPool<InventoryItemRewardComponentView>(inventoryItemViewPrefab, poolRoot);
    }

    public int GetViewsCount(VisualizableReward reward)
    {
        // Every component except the items one yields one resource view: gold, items with three
        // stacks, and experience give 2 + 3 = 5.
        int resourcesCount = reward.Components.Count(component => component != VisualizableRewardComponent.InventoryItems);
        return resourcesCount + reward.Reward.InventoryItems.Count();
    }

    public IList<RewardComponentView> GetViews(VisualizableReward reward, Transform parent)
    {
        var views = new List<RewardComponentView>();
        foreach (var component in reward.Components)
        {
            if (component == VisualizableRewardComponent.InventoryItems)
            {
                foreach (var itemStack in reward.Reward.InventoryItems)
                {
                    var itemView = inventoryItemViews.GetObject(parent);
                    itemView.Setup(itemStack.ToInventoryItemStack());
                    views.Add(itemView);
                }
            }
            else
            {
                var resourceView = resourceViews.GetObject(parent);
                resourceView.Setup(component, reward.GetAmount(component));
                views.Add(resourceView);
            }
        }

        return views;
    }

    public void PutViews(IEnumerable<RewardComponentView> views)
    {
        foreach (var view in views)
        {
            var resourceView = view as ResourceRewardComponentView;
            if (resourceView != null)
            {
                resourceViews.PutObject(resourceView);
            }
            else
            {
                inventoryItemViews.PutObject((InventoryItemRewardComponentView)view);
            }
        }
    }
}
