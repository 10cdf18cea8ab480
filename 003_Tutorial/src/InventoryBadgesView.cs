/*
 * Lists the inventory's training badge stacks in a scrollable grid of slot objects that are
 * created lazily from a prefab, reused by index and deactivated when not needed. ShowBadges
 * compares the number of active slots with the number the new stacks require. If they differ, it
 * rebuilds through UIRedraw, refilling slots and then re-laying out and adjusting scrolling;
 * otherwise it only refills the existing slots. Events from every created slot are forwarded as
 * this view's BadgeClicked, BadgeHeld and BadgeStrongPressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class InventoryBadgesView : MonoBehaviour
{
    #region Constant and static fields

    private const string BADGE_SLOT_NAME_TEMPLATE = "{0} BadgeView";
    #endregion

    #region Serialized fields

    [Tooltip("Object responsible for scrolling through the list of badges.")]
    [SerializeField]
    private UIScrollView scrollView;

    [Tooltip("Parent game object of all badges columns.")]
    [SerializeField]
    private Transform viewsPivot;

    [Tooltip("Object responsible for the layout of badges.")]
    [SerializeField]
    private UILayout layout;

    [Tooltip("Object responsible for redraw of the view.")]
    [SerializeField]
    private UIRedraw viewRedraw;

    [Tooltip("Prefab of the slot of the badge view.")]
    [SerializeField]
    private GameObject badgeSlotPrefab;

    [Tooltip("Object contains grid setting. Using for control scroll view state.")]
    [SerializeField]
    private ExtendableGridContentsSetting gridContentsSettings;

    [Tooltip("Value indicating whether empty slot should be transparent.")]
    [SerializeField]
    private bool makeTransparentEmptySlots;

    [Tooltip("Label shown when inventory with training badges is empty.")]
    [SerializeField]
    private GameObject emptyLabelRoot;
    #endregion

    #region Private fields

    /// <summary>
    /// All slots ever created, in creation order; slot i shows the i-th sorted stack, and nothing
    /// here removes entries.
    /// </summary>
    private readonly List<TrainingBadgeSlot> badgeSlots = new List<TrainingBadgeSlot>();
    #endregion

    #region Public API

    public event Action<TrainingBadge> BadgeHeld;
    public event Action<TrainingBadge> BadgeClicked;
    public event Action<TrainingBadge> BadgeStrongPressed;

    /// <summary>
    /// An empty list shows the empty label and, since zero slots are then required, ends with every
    /// slot deactivated.
    /// </summary>
    public void ShowBadges(IList<InventoryItemStack<TrainingBadge>> badgeStacks)
    {
        if (!badgeStacks.Any())
        {
            emptyLabelRoot.SetActive(true);
        }
        else
        {
            emptyLabelRoot.SetActive(false);
        }

        if (IsNeedRedrawView(badgeStacks))
        {
            Redraw(badgeStacks);
        }
        else
        {
            SetupBadgeStackViews(badgeStacks.ToList());
        }
    }



    public GameObject GetRandomBadge()
    {
        foreach (var badgeSlot in badgeSlots)
        {
            if (!badgeSlot.IsEmpty)
            {
                return badgeSlot.gameObject;
            }
        }
        return null;
    }
    #endregion

    #region Private methods

    /// <summary>
    /// A different active slot count means the grid size changes and needs layout and scroll
    /// updates; the same count only needs its contents refilled.
    /// </summary>
    private bool IsNeedRedrawView(IList<InventoryItemStack<TrainingBadge>> badgeStacks)
    {
        var currentBadgeSlotsCount = GetBadgeSlotsCount(badgeStacks.Count);
        var visibleBadgeSlotsCount = GetCurrentlyVisibleBadgeSlotsCount();
        return visibleBadgeSlotsCount != currentBadgeSlotsCount;
    }



    private void Redraw(IList<InventoryItemStack<TrainingBadge>> badgeStacks)
    {
        Action redrawAction = () =>
            {
                this.SetupBadgeStackViews(badgeStacks.ToList());
                this.SetupDragging();
            };
        viewRedraw.Redraw(redrawAction);
    }

    /// <summary>
    /// Rounds the stack count up to whole columns, never below MinVisibleCells, and returns zero
    /// for no stacks. Example with MinVisibleCells 6 and ColumnHeight 3: 4 stacks give 6; 7 stacks
    /// give 7/3*3 = 6 plus one more column = 9; 9 stacks give exactly 9.
    /// </summary>
    private int GetBadgeSlotsCount(int stacksCount)
    {
        if (stacksCount == 0)
        {
            return 0;
        }
        if (stacksCount <= gridContentsSettings.MinVisibleCells)
        {
            return gridContentsSettings.MinVisibleCells;
        }
        var requiredColumnCount = stacksCount / gridContentsSettings.ColumnHeight * gridContentsSettings.ColumnHeight;
        return stacksCount % gridContentsSettings.ColumnHeight == 0 
            ? requiredColumnCount : requiredColumnCount + gridContentsSettings.ColumnHeight;
    }

    private int GetCurrentlyVisibleBadgeSlotsCount()
    {
        var visibleCells = 0;
        foreach (var badgeSlot in badgeSlots)
        {
            if(badgeSlot.gameObject.activeSelf)
            {
                visibleCells++;
            }
        }
        return visibleCells;
    }
    /// <summary>
    /// Sorts the list it receives (callers pass a ToList copy, so their list keeps its order),
    /// fills the first stackCount slots, shows empty cells up to the rounded count, then
    /// deactivates the rest. Example: 7 stacks and 9 slots fill slots 0 to 6, hide the badges in 7
    /// and 8, and deactivate slots from 9 on.
    /// </summary>
    private void SetupBadgeStackViews(List<InventoryItemStack<TrainingBadge>> badgeStacks)
    {
        var stackCount = badgeStacks.Count;
        var badgeSlotsCount = GetBadgeSlotsCount(stackCount);

        badgeStacks.Sort(delegate(InventoryItemStack<TrainingBadge> badge1, InventoryItemStack<TrainingBadge> badge2)
                             {
                                 return badge1.Item.CompareTo(badge2.Item);
                             });

        int inventoryItemStack;
        for (inventoryItemStack = 0; inventoryItemStack < badgeSlotsCount; inventoryItemStack++)
        {
            var badgeSlot = GetBadgeSlot(inventoryItemStack);
            badgeSlot.gameObject.SetActive(true);
            if (inventoryItemStack < stackCount)
            {
                badgeSlot.ShowBadge(badgeStacks[inventoryItemStack]);
            }
            else
            {
                badgeSlot.HideBadge();
            }
            // Only when the inspector flag is set does each active slot refresh its availability
            // look.
            if (makeTransparentEmptySlots)
            {
                badgeSlot.UpdateSlotAvailability();
            }
        }
        // The loop counter ends at badgeSlotsCount, so slots from that index on are switched off.
        DisableSlotsRange(inventoryItemStack);
    }

    private void DisableSlotsRange(int startIndex)
    {
        if (startIndex < badgeSlots.Count)
        {
            for (var delta = startIndex; delta < badgeSlots.Count; delta++)
            {
                var badgeSlot = badgeSlots[delta];
                badgeSlot.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Indexes are requested in increasing order from 0, so an index past the end is always exactly
    /// badgeSlots.Count and the new slot lands at that index.
    /// </summary>
    private TrainingBadgeSlot GetBadgeSlot(int index)
    {
        if (index < badgeSlots.Count)
        {
            return badgeSlots[index];
        }

        return CreateBadgeSlot();
    }

    private TrainingBadgeSlot CreateBadgeSlot()
    {
        var badgeSlotGameObject = NGUITools.AddChild(viewsPivot.gameObject, badgeSlotPrefab);
        var badgeSlot = badgeSlotGameObject.GetComponent<TrainingBadgeSlot>();
        badgeSlotGameObject.SetWidgetParent(viewsPivot.gameObject);
        badgeSlotGameObject.transform.Reset(true);
        AddBadgeSlot(badgeSlot);
        return badgeSlot;
    }

    private void AddBadgeSlot(TrainingBadgeSlot badgeSlot)
    {
        // Indexes 0 to 9 get a leading zero, e.g. index 5 gives "05 BadgeView" and 12 gives "12
        // BadgeView".
        badgeSlot.name = string.Format(BADGE_SLOT_NAME_TEMPLATE, GetValueWithPrefix(badgeSlots.Count));
        badgeSlots.Add(badgeSlot);
        badgeSlot.BadgeClicked += BadgeSlot_BadgeClicked;
        badgeSlot.BadgeHeld += BadgeSlot_BadgeHeld;
        badgeSlot.BadgeStrongPressed += BadgeSlot_BadgeStrongPressed;
    }

    private string GetValueWithPrefix(int index)
    {
        if (index < 10)
        {
            return string.Format("0{0}", index);
        }
        return index.ToString();
    }

    /// <summary>
    /// The layout is repositioned before the scroll update so the scroll view works against the new
    /// content; scrolling is enabled only when viewsPivot has more children than MinVisibleCells.
    /// </summary>
    private void SetupDragging()
    {
        layout.Reposition();
        UpdatedScrollViewPosition();
        scrollView.enabled = viewsPivot.childCount > gridContentsSettings.MinVisibleCells;
    }

    /// <summary>
    /// With a horizontal scrollbar, its value is saved before ResetPosition and restored after,
    /// keeping the user's place; without one, the drag amount is set to zero on both axes.
    /// </summary>
    private void UpdatedScrollViewPosition()
    {
        if(this.scrollView.horizontalScrollBar != null)
        {
            var currentValue = this.scrollView.horizontalScrollBar.value;
            this.scrollView.ResetPosition();
            this.scrollView.horizontalScrollBar.value = currentValue;
        }
        else
        {
            this.scrollView.SetDragAmount(0f, 0f, false);
        }
 
    }
    #endregion

    #region Event handlers

    private void BadgeSlot_BadgeHeld(TrainingBadge badge)
    {
        OnBadgeHeld(badge);
    }

    private void BadgeSlot_BadgeClicked(TrainingBadge badge)
    {
        OnBadgeClicked(badge);
    }

    private void BadgeSlot_BadgeStrongPressed(TrainingBadge badge)
    {
        OnBadgeStrongPressed(badge);
    }

	private void OnBadgeStrongPressed(TrainingBadge badge)
    {
        var handler = BadgeStrongPressed;
        if (handler != null)
        {
            handler(badge);
        }
    }
    private void OnBadgeClicked(TrainingBadge badge)
    {
        var handler = BadgeClicked;
        if (handler != null)
        {
            handler(badge);
        }
    }

    private void OnBadgeHeld(TrainingBadge badge)
    {
        var handler = BadgeHeld;
        if (handler != null)
        {
            handler(badge);
        }
    }
    #endregion
}
