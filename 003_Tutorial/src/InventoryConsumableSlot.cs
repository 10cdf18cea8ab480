/*
 * Shows one consumable stack in an inventory grid cell and reports taps on it. ShowItem compares
 * the incoming item with the one the stack view already holds. A different or first item is
 * applied inside a UIRedraw callback, while the same item is applied directly and can play the
 * count animation. HideItem hides the view through its transition and clears the stack, after
 * which IsEmpty is true and UpdateSlotAvailability dims the optional background. Awake wires the
 * button so that each click raises ItemSelected with the current item, which is null for an empty
 * slot.
 */
using UnityEngine;
using System;
using Dranera.Utils.Unity.Editor;
using Dranera.PocketStrike;
using Dranera.Troopers.Client.Logic;
using Dranera.Troopers.Client;
using Dranera.Utils.Unity;

public class InventoryConsumableSlot : MonoBehaviour
{
    public event Action<ConsumableItem> ItemSelected;

    private const float UNAVAILABLE_SLOT_ALPHA = 0.5f;

    [SerializeField]
    [Tooltip("Object responsible for visualization stack of items.")]
    private InventoryItemStackView itemStackView;

    [SerializeField]
    [Tooltip("Interaction button.")]
    private UIEventButton button;

    [SerializeField]
    [Tooltip("Object responsible for redraw of the stack item view.")]
    private UIRedraw stackItemViewRedraw;

    [SerializeField]
    [Tooltip("Object responsible for showing/hiding of the item stack view.")]
    private UITransition stackItemViewTransition;

    [SerializeField]
    [Tooltip("Object responsible for playing animation of increasing of a count of items in slot.")]
    private UIControlAnimation countChangedAnimation;

    [SerializeField]
    [Tooltip("Sprite responsible for showing slot background.")]
    [OptionalProperty]
    private UISprite slotBackground;

    public ConsumableItem ConsumableItem
    {
        // A null stored item casts to null, so an empty slot yields null here.
        get { return (ConsumableItem)this.itemStackView.InventoryItem; }
    }

    public bool IsEmpty
    {
        get { return this.itemStackView.InventoryItem == null; }
    }

    void Awake()
    {
        this.button.Click += Button_Click;
    }

    public void ShowItem(InventoryItemStack<ConsumableItem> itemStack, int limit)
    {
        // A new or different item redraws the stack view and sets the stack inside the redraw
        // callback; the same item only has its quantity refreshed.
        if (this.IsItemChanged(itemStack.Item))
        {
            this.stackItemViewRedraw.Redraw(() => SetItemsQuantity(itemStack, limit));
        }
        else
        {
            SetItemsQuantity(itemStack, limit);
        }
    }

    public void HideItem()
    {
        // The flag is read before the reset on the next line clears the item, so it tells whether
        // the slot already held nothing.
        this.stackItemViewTransition.Hide(this.itemStackView.InventoryItem == null);
        this.itemStackView.ResetItemStack();
    }

    public void UpdateSlotAvailability()
    {
        // slotBackground is optional, so slots without one keep their look.
        if (this.slotBackground == null)
        {
            return;
        }

        if (this.IsEmpty)
        {
            // Empty slots are drawn at half opacity; filled slots are fully opaque.
            this.slotBackground.alpha = UNAVAILABLE_SLOT_ALPHA;
        }
        else
        {
            this.slotBackground.alpha = 1.0f;
        }
    }

    private bool IsItemChanged(ConsumableItem item)
    {
        // A null current item counts as changed, so the first ShowItem on a fresh or hidden slot
        // always goes through the redraw.
        return this.itemStackView.InventoryItem == null || !item.IsIdentical(this.itemStackView.InventoryItem);
    }

    private void SetItemsQuantity(InventoryItemStack<ConsumableItem> itemStack, int limit)
    {
        // Must be computed before SetItemStack overwrites the view. For example, if the same item
        // is held with count 3 and the new stack has count 5, the animation plays; a different
        // item never animates, and neither does a count that has not changed.
        bool animate = itemStack.Item.IsIdentical(this.itemStackView.InventoryItem) && this.itemStackView.ItemsCount != itemStack.Count;
        this.itemStackView.SetItemStack<ConsumableItem>(itemStack, limit);

        if (animate)
        {
            this.countChangedAnimation.Play();
        }
    }

    void Button_Click()
    {
        OnItemSelected();
    }

    private void OnItemSelected()
    {
        if (this.ItemSelected != null)
        {
            // Passes the current item, which is null if the slot is empty.
            this.ItemSelected(ConsumableItem);
        }
    }
}
