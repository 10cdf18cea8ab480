/*
 * Manages a fixed set of active training badge slots: a badge goes into the slot already holding
 * an identical badge, otherwise into the first empty slot. It can be removed one copy at a time or
 * as a whole stack. Every slot's click, hold and strong-press events are subscribed once in Awake
 * and re-raised as this view's events, with click and hold both becoming BadgeSelected.
 */
using System;
using System.Linq;
using UnityEngine;

public sealed class ActiveBadgesView : MonoBehaviour
{
    #region Serialized fields

    [Tooltip("List of slots where badges need to be placed when selected.")]
    [SerializeField]
    private ActiveTrainingBadgeSlot[] badgeSlots;
    #endregion

    #region Public API

    public event Action<TrainingBadge> BadgeSelected;
    public event Action<TrainingBadge> BadgeStrongPressed;

    private void Awake()
    {
        foreach (var badgeSlot in badgeSlots)
        {
            badgeSlot.BadgeClicked += BadgeSlot_BadgeClicked;
            badgeSlot.BadgeHeld += BadgeSlot_BadgeHeld;
            badgeSlot.BadgeStrongPressed += BadgeSlot_BadgeStrongPressed;
        }
    }

    /// <summary>
    /// Stacks onto a slot holding an identical badge before using an empty one, and throws
    /// InvalidOperationException when every slot holds a different badge.
    /// </summary>
    public void AddBadge(TrainingBadge badge, bool isSpecialBadge)
    {
        var slot = GetSlot(badge);
        if (slot)
        {
            slot.AddBadge(badge, isSpecialBadge);
        }
        else
        {
            throw new InvalidOperationException("Cannot assign badge to be selected for training because no empty slot exist.");
        }
    }
	
    public void RemoveBadge(TrainingBadge badge)
    {
        var slot = GetSlotWithBadge(badge);
        if (slot)
        {
            slot.RemoveBadge();
        }
    }

    /// <summary>
    /// Unlike RemoveBadge, which lowers the stack by one, this empties the whole slot; both do
    /// nothing when no slot holds the badge.
    /// </summary>
    public void RemoveStack(TrainingBadge badge)
    {
        var slot = GetSlotWithBadge(badge);
        if (slot)
        {
            slot.Clear();
        }
    }

    public void ClearSlots()
    {
        foreach(var slot in badgeSlots)
        {
            slot.Clear();
        }
    }

    /// <summary>
    /// Returns the first non-empty slot in array order, or null when all slots are empty.
    /// </summary>
    public GameObject GetRandomBadge()
    {
        foreach (var slot in badgeSlots)
        {
            if (!slot.IsEmpty)
            {
                return slot.gameObject;
            }
        }
        return null;
    }
    #endregion

    #region Private methods

    private ActiveTrainingBadgeSlot GetSlot(TrainingBadge badge)
    {
        var slot = GetSlotWithBadge(badge);
        if (!slot)
        {
            slot = GetEmptySlot();
        }
        return slot;
    }

    private ActiveTrainingBadgeSlot GetSlotWithBadge(TrainingBadge badge)
    {
        // IsEmpty is tested first so that Badge is only read on slots that hold one.
        return badgeSlots.FirstOrDefault(slot => slot.IsEmpty == false && slot.Badge.IsIdentical(badge));
    }
	
    private ActiveTrainingBadgeSlot GetEmptySlot()
    {
        return badgeSlots.FirstOrDefault(slot => slot.IsEmpty);
    }

    private void BadgeSlot_BadgeHeld(TrainingBadge badge)
    {
        OnBadgeSelected(badge);
    }

    private void BadgeSlot_BadgeStrongPressed(TrainingBadge badge)
    {
        OnBadgeStrongPressed(badge);
    }
    private void BadgeSlot_BadgeClicked(TrainingBadge badge)
    {
        OnBadgeSelected(badge);
    }

    private void OnBadgeSelected(TrainingBadge badge)
    {
        // The delegate is copied to a local so a handler removed between the check and the call
        // cannot make it null.
        var handler = BadgeSelected;
        if (handler != null)
        {
            handler(badge);
        }
    }

    private void OnBadgeStrongPressed(TrainingBadge badge)
    {
        var handler = BadgeStrongPressed;
        if (handler != null)
        {
            handler(badge);
        }
    }
    #endregion
}
