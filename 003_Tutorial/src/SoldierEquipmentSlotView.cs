using System;
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

/// <summary>
/// A view responsible for a change processes of an equipment item equipped to a soldier.
/// </summary>
public sealed class SoldierEquipmentSlotView : MonoBehaviour
{
    /// <summary>
    /// Invokes on the equipment item slot click.
    /// </summary>
    public event Action<SoldierEquipmentSlotView> Click;

    [Tooltip("Object which is the parent for an item.")]
    [SerializeField]
    private GameObject equipmentItemPivot;
    [Tooltip("Class of the equipment which can be set to the slot.")]
    [SerializeField]
    private EquipmentItemClass equipmentItemClass;
    [Tooltip("Button tracking input on the empty slot.")]
    [SerializeField]
    private UIEventButton eventButton;
    [Tooltip("Background sprite of the slot.")]
    [SerializeField]
    private UISprite background;
    [Tooltip("Default color of the empty slot.")]
    [SerializeField]
    private Color defaultBackgroundColor = Color.white;
    [Tooltip("Color of the highlighted empty slot.")]
    [SerializeField]
    private Color highlightedBackgroundColor = Color.white;
    [Tooltip("Object providing with equipment in slot views.")]
    [SerializeField]
    private EquipmentInSlotViewsManager itemsPool;
    [Tooltip("Animation of an equipment item setting to the slot or removing from it.")]
    [OptionalProperty]
    [SerializeField]
    private UITransition setRemoveItemAnimation;

    /// <summary>
    /// Gets equipment item class which can be set to the slot.
    /// </summary>
    public EquipmentItemClass EquipmentItemClass
    {
        get { return equipmentItemClass; }
    }

    /// <summary>
    /// Gets current state of the equipment item in slot view.
    /// </summary>
    public EquipmentItemInSlotView ItemView { get; private set; }

    /// <summary>
    /// The animation is optional; without it, items are added and removed directly.
    /// </summary>
    private void Start()
    {
        eventButton.Click += EventButton_Click;

        if (setRemoveItemAnimation)
        {
            setRemoveItemAnimation.Hidden += SetRemoveItemAnimation_Hidden;
        }
    }

    /// <summary>
    /// Shows changes of an equipment item equipped to a soldier within the slot.
    /// </summary>
    /// <param name="itemFittingRoom">A state object of a certain equipment item used to adjust visualization to the one particular soldier.</param>
    /// <param name="isAnimatedShow">A value indicating whether the show process should be animated.</param>
    public void ShowItem(EquipmentItemFittingRoom itemFittingRoom, bool isAnimatedShow = false)
    {
        // Clears the slot first so the slot holds one pooled item view at most.
        HideItem();
        ItemView = CreateSoldierEquipmentItemView(itemFittingRoom);

        if (setRemoveItemAnimation)
        {
            // The argument means "instant", so it is the inverse of isAnimatedShow.
            setRemoveItemAnimation.Show(!isAnimatedShow);
        }
    }

    /// <summary>
    /// Hides item view from the slot.
    /// </summary>
    /// <param name="isAnimatedHide">A value indicating whether the hide process should be animated.</param>
    public void HideItem(bool isAnimatedHide = false)
    {
        // With an animation, the pooled item is released only when the Hidden event fires; until
        // then ItemView still refers to the old item.
        if (setRemoveItemAnimation)
        {
            setRemoveItemAnimation.Hide(!isAnimatedHide);
        }
        else
        {
            HideItemInstantly();
        }
    }

    /// <summary>
    /// Highlights the slot view when it should attract user's attention.
    /// </summary>
    /// <param name="isHighlighted">A value indicating whether the slot is highlighted.</param>
    public void SetEnabledHighlight(bool isHighlighted)
    {
        background.color = isHighlighted ? highlightedBackgroundColor : defaultBackgroundColor;
    }

    /// <summary>
    /// Returns the item view to the pool; the null check makes repeated calls harmless.
    /// </summary>
    private void HideItemInstantly()
    {
        if (ItemView != null)
        {
            itemsPool.HideItem(ItemView);
            ItemView = null;
        }
    }

    /// <summary>
    /// Takes a view from the pool and parents it under the pivot, so it must later go back through
    /// HideItemInstantly.
    /// </summary>
    private EquipmentItemInSlotView CreateSoldierEquipmentItemView(EquipmentItemFittingRoom itemFittingRoom)
    {
        var itemView = itemsPool.GetItemView(equipmentItemPivot);
        itemView.Setup(itemFittingRoom);
        
        return itemView;
    }

    private void EventButton_Click()
    {
        OnSlotClick();
    }

    private void SetRemoveItemAnimation_Hidden()
    {
        HideItemInstantly();
    }

    private void OnSlotClick()
    {
        var handler = Click;
        
        if (handler != null)
        {
            handler(this);
        }
    }
}
