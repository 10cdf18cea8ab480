/*
 * One slot that shows a training badge stack and turns hold-button input into badge events. A
 * press raises BadgeHeld, a release raises BadgeClicked and a strong press raises
 * BadgeStrongPressed, each only while the slot holds a badge. The badge itself is kept by the
 * stack view, so Badge and IsEmpty follow its SetBadgeStackView and ResetBadge calls.
 */
using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;
using Dranera.Utils.Unity;

public sealed class TrainingBadgeSlot : MonoBehaviour
{
    private const float UNAVAILABLE_SLOT_ALPHA = 0.5f;

    public event Action<TrainingBadge> BadgeHeld;
    public event Action<TrainingBadge> BadgeClicked;
    public event Action<TrainingBadge> BadgeStrongPressed;

    [Tooltip("View visualizing training badge.")]
    [SerializeField]
    private TrainingBadgeStackView badgeView;

    [Tooltip("Object responsible for redraw of the badge view.")]
    [SerializeField]
    private UIRedraw badgeViewRedraw;

    [Tooltip("Object responsible for showing/hiding of the badge view.")]
    [SerializeField]
    private UITransition badgeViewTransition;

    [Tooltip("Object responsible for playing animation of increasing of a count of badges in slot.")]
    [SerializeField]
    private UIControlAnimation countChangedAnimation;

    [Tooltip("Represents object which handle hold button events and redirect to this object.")]
    [SerializeField]
    private UIHoldButtonHandler holdButton;

    [Tooltip("Sprite responsible for showing slot background.")]
    [OptionalProperty]
    [SerializeField]
    private UISprite slotBackground;

    public TrainingBadge Badge
    {
        get { return badgeView.Badge; }
    }

    public bool IsEmpty
    {
        get { return Badge == null; }
    }

    private void Awake()
    {
        holdButton.Pressed += HoldButton_Pressed;
        holdButton.Released += HoldButton_Released;
        holdButton.StrongPress += HoldButton_StrongPress;
    }

    public void ShowBadge(InventoryItemStack<TrainingBadge> badgeStack)
    {
        // A different badge is drawn through the redraw effect. The same badge only updates its
        // count in place.
        if (IsBadgeChanged(badgeStack.Item))
        {
            badgeViewRedraw.Redraw(() => SetBadgeQuantity(badgeStack));
        }
        else
        {
            SetBadgeQuantity(badgeStack);
        }
    }

    public void HideBadge()
    {
        // The flag is computed before ResetBadge, so it reflects whether the slot was already
        // empty.
        badgeViewTransition.Hide(Badge == null);
        badgeView.ResetBadge();
    }

    /// <summary>
    /// Empty slots are drawn at half alpha. slotBackground is marked optional, so nothing is
    /// drawn when it is not set.
    /// </summary>
    public void UpdateSlotAvailability()
    {
        // slotBackground is optional, so the method does nothing when it is not assigned.
        if (slotBackground == null)
        {
            return;
        }

        if (IsEmpty)
        {
            slotBackground.alpha = UNAVAILABLE_SLOT_ALPHA;
        }
        else
        {
            slotBackground.alpha = 1;
        }
    }

    private bool IsBadgeChanged(TrainingBadge badge)
    {
        // An empty slot counts as changed, so the first badge shown always goes through the
        // redraw.
        return Badge == null || !badge.IsIdentical(Badge);
    }

    private void SetBadgeQuantity(InventoryItemStack<TrainingBadge> badgeStack)
    {
        // Evaluated before SetBadgeStackView overwrites the count. For example, the same badge
        // going from 2 to 3 plays the animation, while a different badge or an unchanged count
        // does not.
        bool playAnimation = badgeStack.Item.IsIdentical(Badge) && !(badgeView.BadgesCount == badgeStack.Count);

        badgeView.SetBadgeStackView(badgeStack);
        if (playAnimation)
        {
            countChangedAnimation.Play();
        }
    }

    private void HoldButton_Pressed()
    {
        // Input on an empty slot raises no event.
        if (!IsEmpty)
        {
            OnBadgeHeld(Badge);
        }
    }

    private void HoldButton_Released()
    {
        // A release maps to BadgeClicked, so one press and release give BadgeHeld followed by
        // BadgeClicked.
        if (!IsEmpty)
        {
            OnBadgeClicked(Badge);
        }
    }

    private void HoldButton_StrongPress()
    {
        if (!IsEmpty)
        {
            OnBadgeStrongPressed(Badge);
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

    private void OnBadgeStrongPressed(TrainingBadge badge)
    {
        var handler = BadgeStrongPressed;
        if (handler != null)
        {
            handler(badge);
        }
    }
}
