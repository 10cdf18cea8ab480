using UnityEngine;

/// <summary>
/// Hands out the views of the items in the soldier's slots, reusing the views that the slots gave
/// back.
/// </summary>
public sealed class EquipmentInSlotViewsManager : MonoBehaviour
{
    [Tooltip("Prefab of the view of an equipment item in a slot.")]
    [SerializeField]
    private EquipmentItemInSlotView itemViewPrefab;

    [Tooltip("Pivot of the views that no slot holds.")]
    [SerializeField]
    private Transform poolRoot;

    private ObjectPool<EquipmentItemInSlotView> pool;

    private ObjectPool<EquipmentItemInSlotView> Pool
    {
        get { return pool ?? (pool = new ObjectPool<EquipmentItemInSlotView>(itemViewPrefab, poolRoot)); }
    }

    /// <summary>
    /// Gets a view placed at the pivot's origin; give it back through HideItem.
    /// </summary>
    public EquipmentItemInSlotView GetItemView(GameObject pivot)
    {
        EquipmentItemInSlotView itemView = Pool.GetObject(pivot.transform);
        itemView.transform.Reset();

        return itemView;
    }

    public void HideItem(EquipmentItemInSlotView itemView)
    {
        Pool.PutObject(itemView);
    }
}
