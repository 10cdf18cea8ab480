/*
 * Hands out UI view objects for inventory items and item stacks, reusing idle ones. viewsPool
 * holds idle view GameObjects parented under poolRoot. GetView takes the first idle object that
 * has the requested component, or else instantiates the matching serialized prefab; either way it
 * removes the object from the idle list before returning it. The public getters pick a view type
 * from the item's runtime type, fill the view with the item and count, and return its GameObject.
 * The caller keeps that object until it hands it back through PutView, which returns it to the
 * idle list.
 */
using System;
using System.Collections.Generic;
using Dranera.Utils.Unity.Editor;
using _Project.Code.Assembly_CSharp.Equipment.Inventory;
using UnityEngine;

public sealed class InventoryItemViewsPool : MonoBehaviour
{
    [FieldName("Badge Stack")]
    [Tooltip("Prefab of the view visualizing training badge.")]
    [SerializeField]
    private TrainingBadgeStackView badgeStackView;

    [FieldName("Equipment Item")]
    [Tooltip("Prefab of the view visualizing equipment item.")]
    [SerializeField]
    private EquipmentItemView equipmentItemView;

    [FieldName("Equipment Item Stack")]
    [Tooltip("Prefab of the view visualizing equipment items stack.")]
    [SerializeField]
    private EquipmentItemStackView equipmentItemStackView;

    [FieldName("Uniqueness Equipment Item")]
    [Tooltip("Prefab of the view visualizing equipment uniqueness item.")]
    [SerializeField]
    private EquipmentItemUniquenessView equipmentItemUniquenessView;

    [FieldName("Draft Cards Stack")]
    [Tooltip("Prefab of the view visualizing draft cards stack.")]
    [SerializeField]
    private DraftCardsStackView draftCardsStackView;

    [FieldName("Draft Card Parts Stack")]
    [Tooltip("Prefab of the view visualizing draft card parts stack.")]
    [SerializeField]
    private DraftCardPartsStackView draftCardPartsStackView;

    [FieldName("Chests Stack")]
    [Tooltip("Prefab of the view visualizing chests stack.")]
    [SerializeField]
    private ChestsStackView chestsStackView;

    [SerializeField]
    [FieldName("Any Inventory Item Stack")]
    [Tooltip("Prefab of the view visualizing generic inventory item.")]
    private InventoryItemStackView genericInventoryItemStack;

    [FieldName("Any Item")]
    [Tooltip("Consumable inventory item view.")]
    [SerializeField]
    private UISprite genericInventoryItemIcon;

    [Tooltip("Pivot of all views in the pool.")]
    [SerializeField]
    private Transform poolRoot;

    /// <summary>
    /// Holds idle views only; objects that have been handed out are not tracked here. 4 is just the
    /// starting capacity.
    /// </summary>
    private readonly List<GameObject> viewsPool = new List<GameObject>(4);

    public IList<GameObject> GetInventoryItemStackViews(InventoryItemStack<IInventoryItem> itemStack)
    {
        // The type checks run in this order and the first match wins. ConsumableItem and any type
        // not listed both end up in the generic stack view.
        if (itemStack.Item is EquipmentItem)
        {
            // Equipment is the only case that can produce more than one view; see
            // GetEquipmentItemStackViews.
            return GetEquipmentItemStackViews((EquipmentItem)itemStack.Item, itemStack.Count);
        }
        if (itemStack.Item is TrainingBadge)
        {
            // The incoming stack is typed for IInventoryItem, so each typed getter builds a new
            // stack of its own item type from the same item and count.
            return new[] { GetTrainingBadgeStackView((TrainingBadge)itemStack.Item, itemStack.Count) };
        }
        if (itemStack.Item is ConsumableItem)
        {
            return new[] {GetGenericInventoryItemStackView(itemStack)};
        }
        if (itemStack.Item is Chest)
        {
            return new[] { GetChestsStackView((Chest)itemStack.Item, itemStack.Count) };
        }
        if (itemStack.Item is DraftCard)
        {
            return new[] { GetDraftCardsStackView((DraftCard)itemStack.Item, itemStack.Count) };
        }
        if (itemStack.Item is DraftCardPart)
        {
            return new[] { GetDraftCardPartsStackView((DraftCardPart)itemStack.Item, itemStack.Count) };
        }

        return new[] { GetGenericInventoryItemStackView(itemStack) };
    }

    public GameObject GetInventoryItemView(IInventoryItem inventoryItem)
    {
        if (inventoryItem is EquipmentItem)
        {
            // Equipment gets the uniqueness view; every other item gets the generic single-item
            // view.
            return GetEquipmentItemUniquenessView((EquipmentItem)inventoryItem);
        }

        return GetGenericInventoryItemView(inventoryItem);
    }

    /// <summary>
    /// Returns a view to the idle list, anchors it under poolRoot and resets its transform, so the
    /// next GetView starts from a clean placement. LoadView also uses this for freshly instantiated
    /// views.
    /// </summary>
    public void PutView(GameObject viewGo)
    {
        viewsPool.Add(viewGo);
        viewGo.transform.Anchor(poolRoot);
        viewGo.transform.Reset();
    }

    public int GetViewsCount(InventoryItemStack<IInventoryItem> itemsStack)
    {
        // Mirrors GetInventoryItemStackViews: one view, except equipment with a Level above 0,
        // which gets one view per item. For example, Level 2 with Count 3 gives 3, while Level 0
        // with Count 3 gives 1.
        int viewsCount = 1;
        if (itemsStack.Item is EquipmentItem)
        {
            EquipmentItem equipmentItem = (EquipmentItem)itemsStack.Item;
            if (equipmentItem.Level > 0)
            {
                viewsCount = itemsStack.Count;
            }
        }

        return viewsCount;
    }

    private GameObject GetGenericInventoryItemStackView(InventoryItemStack<IInventoryItem> itemStack)
    {
        InventoryItemStackView view = GetView<InventoryItemStackView>();
        view.SetItemStack(itemStack);

        return view.gameObject;
    }

    private GameObject GetGenericInventoryItemView(IInventoryItem item)
    {
        // A pooled InventoryItemStackView can satisfy this request, because it derives from
        // InventoryItemView and GetComponent matches derived components. A new view comes from the
        // first prefab in GetPrefab that is an InventoryItemView, which is
        // genericInventoryItemStack when that field is assigned.
        InventoryItemView view = GetView<InventoryItemView>();
        view.SetItem(item);

        return view.gameObject;
    }

    private GameObject GetTrainingBadgeStackView(TrainingBadge item, int count)
    {
        TrainingBadgeStackView view = GetView<TrainingBadgeStackView>();

        InventoryItemStack<TrainingBadge> badgeStack = new InventoryItemStack<TrainingBadge>(item, count);
        view.SetBadgeStackView(badgeStack);

        return view.gameObject;
    }

    private GameObject GetChestsStackView(Chest item, int count)
    {
        ChestsStackView view = GetView<ChestsStackView>();

        var chestsStack = new InventoryItemStack<Chest>(item, count);
        // The chest view also receives the count format string from InventoryLocUtils.
        view.Setup(chestsStack, InventoryLocUtils.GetItemsCountFormat());

        return view.gameObject;
    }

    private GameObject GetDraftCardsStackView(DraftCard item, int count)
    {
        DraftCardsStackView view = GetView<DraftCardsStackView>();

        var draftCardsStack = new InventoryItemStack<DraftCard>(item, count);
        view.Setup(draftCardsStack);

        return view.gameObject;
    }

    private GameObject GetDraftCardPartsStackView(DraftCardPart item, int count)
    {
        DraftCardPartsStackView view = GetView<DraftCardPartsStackView>();

        var stack = new InventoryItemStack<DraftCardPart>(item, count);
        view.Setup(stack);

        return view.gameObject;
    }

    private IList<GameObject> GetEquipmentItemStackViews(EquipmentItem item, int count)
    {
        // Equipment with a level gets one separate view per item, while level 0 items share one
        // stack view that shows the count.
        if (item.Level > 0)
        {
            return GetEquipmentItemViews(item, count);
        }

        return new[] { GetBasicEquipmentItemStackView(item, count) };
    }

    private IList<GameObject> GetEquipmentItemViews(EquipmentItem item, int count)
    {
        // count sizes the array, so a count of 0 yields an empty array and takes no views.
        GameObject[] views = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject view = GetEquipmentView(item);
            views[i] = view;
        }

        return views;
    }

    private GameObject GetBasicEquipmentItemStackView(EquipmentItem item, int count)
    {
        EquipmentItemStackView view = GetView<EquipmentItemStackView>();

        InventoryItemStack<EquipmentItem> itemStack = new InventoryItemStack<EquipmentItem>(item, count);
        view.Setup(itemStack);

        return view.gameObject;
    }
    
    private GameObject GetEquipmentView(EquipmentItem equipmentItem)
    {
        EquipmentItemView view = GetView<EquipmentItemView>();
        view.Setup(equipmentItem);

        return view.gameObject;
    }

    private GameObject GetEquipmentItemUniquenessView(EquipmentItem equipmentItem)
    {
        EquipmentItemUniquenessView view = GetView<EquipmentItemUniquenessView>();
        view.Setup(equipmentItem);

        return view.gameObject;
    }

    private T GetView<T>() where T : MonoBehaviour
    {
        T view;

        // A pooled view is preferred; otherwise LoadView creates one, which also places it in the
        // idle list.
        if (!TryGetViewFromPool(out view))
        {
            view = LoadView<T>();
        }

        // Removing the view here takes both pooled and new views out of the idle list, so the
        // returned view belongs to the caller until PutView.
        viewsPool.Remove(view.gameObject);

        return view;
    }

    private bool TryGetViewFromPool<T>(out T view) where T : MonoBehaviour
    {
        view = null;
        foreach (GameObject viewFromPool in viewsPool)
        {
            // GetComponent<T> also finds components derived from T, and the first matching object
            // in insertion order is returned.
            T foundView = viewFromPool.GetComponent<T>();
            if (foundView)
            {
                view = foundView;
                return true;
            }
        }

        return false;
    }

    private T LoadView<T>() where T : MonoBehaviour
    {
        GameObject viewPrefab = GetPrefab<T>();

        GameObject viewGameObject = Instantiate(viewPrefab);
        T view = viewGameObject.GetComponent<T>();

        // The new object goes through PutView so it is parented under poolRoot like any other
        // pooled view; GetView removes it from the idle list again right away.
        PutView(viewGameObject);

        return view;
    }

    private GameObject GetPrefab<T>() where T : MonoBehaviour
    {
        // The checks run in field order and the first prefab whose component is a T wins. An
        // unassigned field fails the is test and is skipped.
        if (genericInventoryItemStack is T)
        {
            return genericInventoryItemStack.gameObject;
        }
        if (equipmentItemStackView is T)
        {
            return equipmentItemStackView.gameObject;
        }
        if (equipmentItemView is T)
        {
            return equipmentItemView.gameObject;
        }
        if (equipmentItemUniquenessView is T)
        {
            return equipmentItemUniquenessView.gameObject;
        }
        if (badgeStackView is T)
        {
            return badgeStackView.gameObject;
        }
        // This matches only when T is UISprite or one of its base types.
        if (genericInventoryItemIcon is T)
        {
            return genericInventoryItemIcon.gameObject;
        }
        if (chestsStackView is T)
        {
            return chestsStackView.gameObject;
        }
        if (draftCardsStackView is T)
        {
            return draftCardsStackView.gameObject;
        }
        if (draftCardPartsStackView is T)
        {
            return draftCardPartsStackView.gameObject;
        }

        // Reached when no assigned prefab carries a T component.
        throw new InvalidOperationException(string.Format("There is no prefab of the view of type {0}", typeof(T)));
    }
}
