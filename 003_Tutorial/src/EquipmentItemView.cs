using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// One equipment item of the inventory or of the item info.
/// </summary>
public sealed class EquipmentItemView : MonoBehaviour
{
    [Tooltip("Object responsible for visualization of the unique properties of the equipment item.")]
    [SerializeField]
    private EquipmentItemUniquenessView uniquenessView;

    public void Setup(EquipmentItem item)
    {
        uniquenessView.Setup(item);
    }

    public void HighlightSetIcon()
    {
        uniquenessView.HighlightSetIcon();
    }
}
