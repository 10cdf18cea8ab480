/*
 * Shows one selected training badge stack and keeps its own count of how many copies were added,
 * pushing a new stack with that count to the inner TrainingBadgeSlot on each change. The
 * set/remove transition is shown when the count rises from zero to one, and hidden when it falls
 * back to zero or the slot is cleared. Click, hold and strong-press events from the inner slot are
 * subscribed in Awake and re-raised unchanged.
 */
using System;
using UnityEngine;

public sealed class ActiveTrainingBadgeSlot : MonoBehaviour
{
    #region Serialized fields

    [Tooltip("Represents slot responsible for visualization of the training badge.")]
    [SerializeField]
    private TrainingBadgeSlot badgeSlot;

    [Tooltip("Represents slot responsible for visualization of the setting of training badge of empty slot.")]
    [SerializeField]
    private UITransition setRemoveBadgeTransition;

    #endregion

    #region Private fields

    private const float HINT_APPEARING_TIME = 0.6f;
    private const float HINT_DISAPPEARING_TIME = 2f;
    private const int HINT_FONT_SIZE = 35;

    /// <summary>
    /// Number of copies currently in this slot; the displayed stack count comes from this field,
    /// not from the inventory.
    /// </summary>
    private int badgesCount;
    private readonly Color32 specialTrainingBadgeBonusHintColor = new Color32(251, 221, 59, 255);

    #endregion

    #region Public API

    public event Action<TrainingBadge> BadgeHeld;
    public event Action<TrainingBadge> BadgeClicked;
    public event Action<TrainingBadge> BadgeStrongPressed;

    public TrainingBadge Badge
    {
        get
        {
            return this.badgeSlot.Badge;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return badgeSlot.IsEmpty;
        }
    }

    private void Awake()
    {
        badgeSlot.BadgeClicked += BadgeSlot_BadgeClicked;
        badgeSlot.BadgeHeld += BadgeSlot_BadgeHeld;
        badgeSlot.BadgeStrongPressed += BadgeSlot_BadgeStrongPressed;
    }

    /// <summary>
    /// The badge argument replaces the shown item on every call; ActiveBadgesView only reaches a
    /// non-empty slot when it holds an identical badge. Example: three calls leave badgesCount at 3
    /// and the slot shows a stack of 3, while the bonus hint and the transition appear only on the
    /// first call.
    /// </summary>
    public void AddBadge(TrainingBadge badge, bool isSpecialBadge)
    {
        badgesCount++;
        badgeSlot.ShowBadge(new InventoryItemStack<TrainingBadge>(badge, badgesCount));
        if (isSpecialBadge & badgesCount == 1)
        {
            ShowSpecialTrainingBadgeBonusHint(this.badgeSlot.transform);
        }
        if (badgesCount == 1)
        {
            setRemoveBadgeTransition.Show(false);
        }
    }
    /// <summary>
    /// Does nothing at zero; when the count drops to zero it hides the badge and transition,
    /// otherwise it re-shows the current badge with the lowered count.
    /// </summary>
    public void RemoveBadge()
    {
        if (badgesCount > 0)
        {
            badgesCount--;
            if (badgesCount == 0)
            {
                this.badgeSlot.HideBadge();
                setRemoveBadgeTransition.Hide(false);
            }
            else
            {
                this.badgeSlot.ShowBadge(new InventoryItemStack<TrainingBadge>(this.badgeSlot.Badge, badgesCount));
            }
        }
    }

    public void Clear()
    {
        badgesCount = 0;
        badgeSlot.HideBadge();
        setRemoveBadgeTransition.Hide(true);
    }
    #endregion

    #region Private methods

    private void ShowSpecialTrainingBadgeBonusHint(Transform hintPivot)
    {
        // The hint text is looked up by localization table and key, then drawn at the inner slot's
        // position in the bonus colour.
        var bonusHint = Loc.GetTranslation("SoldierPreviewScreen", "TrainingBadgeClassBonusHint");
        Singleton<UIHintController>.Instance.ShowHint(bonusHint, specialTrainingBadgeBonusHintColor, 
            hintPivot.position, HINT_FONT_SIZE, HINT_APPEARING_TIME, HINT_DISAPPEARING_TIME);
    }


    private void BadgeSlot_BadgeHeld(TrainingBadge badge)
    {
        OnBadgeHeld(badge);
    }

    private void BadgeSlot_BadgeStrongPressed(TrainingBadge badge)
    {
        OnBadgeStrongPressed(badge);
    }

    private void BadgeSlot_BadgeClicked(TrainingBadge badge)
    {
        OnBadgeClicked(badge);
    }

    private void OnBadgeClicked(TrainingBadge badge)
    {
        var onBadgeClicked = BadgeClicked;
        if (onBadgeClicked != null)
        {
            onBadgeClicked(badge);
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
    #endregion
}
