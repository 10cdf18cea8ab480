/*
 * Displays one inventory item as an icon sprite, optionally made pixel perfect and resized by an
 * optional UISpriteResizer.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class InventoryItemView : MonoBehaviour
{
    [Tooltip("Sprite showing the icon of the inventory item.")]
    [SerializeField]
    private UISprite icon;

    [Tooltip("If set to true sprite makes pixel perfect.")]
    [SerializeField]
    private bool makePixelPerfect;

    [Tooltip("Component which help resize icon based on aspect ratio source.")]
    [OptionalProperty]
    [SerializeField]
    private UISpriteResizer spriteResizer;
    
    public IInventoryItem InventoryItem
    {
        get; 
        private set;
    }

    public virtual void SetItem(IInventoryItem item)
    {
        // The item is stored first because SetIcon reads the sprite name from InventoryItem, so
        // item must not be null.
        InventoryItem = item;
        SetIcon();
    }

    public virtual void ResetItem()
    {
        // Only the stored item is cleared; the icon keeps showing the last sprite.
        InventoryItem = null;
    }
    
    private void SetIcon()
    {
        icon.TrySetSpritePicture(InventoryItem.GetSpriteName(), makePixelPerfect);

        // The resizer is optional, so resizing is skipped when none is assigned.
        if (spriteResizer)
        {
            spriteResizer.Resize(icon);
        }
    }
}
