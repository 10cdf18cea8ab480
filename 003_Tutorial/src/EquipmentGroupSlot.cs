/*
 * A slot holds at most one group at a time. ShowGroup fills the widgets from it and HideGroup
 * clears it, and the input handlers wired in Awake act only while a group is held. Transparency is
 * kept apart from showing: UpdateSlotAvailability must be called after ShowGroup or HideGroup for
 * the alpha to match the new state.
 */
using System;
using UnityEngine;

/// <summary>
/// One cell of the equipment groups grid: shows a group (its icon, summary and colours) or stays
/// empty, and reports taps and strong presses on the group it shows.
/// </summary>
public sealed class EquipmentGroupSlot : MonoBehaviour
{
    [Tooltip("Button tracking input on the slot.")]
    [SerializeField]
    private UIEventButton button;

    [Tooltip("Parent of the widgets showing the group; hidden while the slot is empty.")]
    [SerializeField]
    private GameObject groupRoot;

    [Tooltip("Sprite showing the icon of the group.")]
    [SerializeField]
    private UISprite icon;

    [Tooltip("Label showing the level or the count of the items of the group.")]
    [SerializeField]
    private UILabel summaryLabel;

    [Tooltip("Background of the slot.")]
    [SerializeField]
    private UISprite background;

    [Tooltip("Background of the summary label.")]
    [SerializeField]
    private UISprite infoBackground;

    [Tooltip("Widget of the whole slot, made transparent while the slot is empty.")]
    [SerializeField]
    private UIWidget slotWidget;

    [Tooltip("Transparency of an empty slot.")]
    [SerializeField]
    private float emptySlotAlpha = 0.5f;

    /// <summary>
    /// Null while the slot is empty; this one field decides both IsGroupAvailable and whether input
    /// is reported.
    /// </summary>
    private EquipmentGroup group;

    public event Action<EquipmentGroup> GroupSelected;
    public event Action<EquipmentGroup> StrongPressed;

    /// <summary>
    /// Gets whether the slot shows a group.
    /// </summary>
    public bool IsGroupAvailable
    {
        get { return group != null; }
    }

    private void Awake()
    {
        button.Click += Button_Click;
        button.StrongPress += Button_StrongPress;
        button.Pressed += Button_Pressed;
    }

    public void ShowGroup(EquipmentGroup group)
    {
        AssertUtils.NotNull(group, "group");

        this.group = group;
        groupRoot.SetActive(true);
        icon.TrySetSpritePicture(group.GetSpriteName(), true);
        summaryLabel.text = group.GetSummaryInfo();
        background.color = group.GetBackgroundColor();
        infoBackground.color = group.GetInfoBackgroundColor();
    }

    public void HideGroup()
    {
        group = null;
        // Only the root is hidden; the icon, label and colours keep the old group's values until
        // the next ShowGroup overwrites them.
        groupRoot.SetActive(false);
    }

    /// <summary>
    /// Makes an empty slot transparent and a slot with a group opaque.
    /// </summary>
    public void UpdateSlotAvailability()
    {
        // With the default emptySlotAlpha of 0.5, an empty slot is drawn at half opacity.
        slotWidget.alpha = IsGroupAvailable ? 1f : emptySlotAlpha;
    }

    private void Button_Click()
    {
        var handler = GroupSelected;
        // Taps on an empty slot are dropped, so listeners never receive a null group.
        if (group != null && handler != null)
        {
            handler(group);
        }
    }

    private void Button_StrongPress()
    {
        var handler = StrongPressed;
        if (group != null && handler != null)
        {
            handler(group);
        }
    }

    private void Button_Pressed(bool isPressed)
    {
        if (group != null)
        {
            // The normal colour comes back on release, so the highlight lasts only while the press
            // is held.
            background.color = isPressed ? group.GetBackgroundHighlightedColor() : group.GetBackgroundColor();
        }
    }
}
