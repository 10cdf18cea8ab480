/*
 * Shows the fighting squad slots and keeps the player's fighting squad in step with them. Setup
 * fills the slots from the squad without raising events, then subscribes to each slot's SoldierSet
 * and SoldierRemoved. From then on, every set or removal writes the slot layout back to the squad,
 * re-totals the squad rating with sound and refreshes synergy on all slots. The clear button and a
 * successful login both empty slots through RemoveItem, so they reach the squad by the same path.
 * Removed troopers are moved under the reserve list parent. ResetState detaches the slot
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FightingSquadView : MonoBehaviour
{
    /// <summary>
    /// Slots for troopers in battle squad.
    /// </summary>
    [Tooltip("Slots for troopers in battle squad.")]
    [SerializeField]
    protected FightingSquadEditingSlotView[] squadSlots;

    /// <summary>
    /// Clears current battle squad setup.
    /// </summary>
    [Tooltip("Clears current battle squad setup.")]
    [SerializeField]
    private UIEventButton clearButton;

    /// <summary>
    /// Animated value effect for rating label.
    /// </summary>
    [Tooltip("Animated value effect for rating label.")]
    [SerializeField]
    private UIAnimatedValueFx ratingAnimatedValueFx;

    /// <summary>
    /// Playback effect for rating label.
    /// </summary>
    [Tooltip("Playback effect for rating label.")]
    [SerializeField]
    private UIEffectsPlayback ratingEffectsPlayback;

    /// <summary>
    /// Parent of reserved troopers list.
    /// </summary>
    [Tooltip("Parent of reserved troopers list.")]
    [SerializeField]
    private Transform reservedTroopersListParent;
    
    /// <summary>
    /// Transition for slots appearing.
    /// </summary>
    [Tooltip("Transition for slots appearing.")]
    [SerializeField]
    private UITransition slotsApearingTransition;

    /// <summary>
    /// Layout of adaptive widget.
    /// </summary>
    [Tooltip("Layout of adaptive widget.")]
    [SerializeField]
    private UIAdaptiveWidget centerSlotsLayout;

    /// <summary>
    /// Label for showing squad power.
    /// </summary>
    [Tooltip("Label for showing squad power.")]
    [SerializeField]
    private UILabel squadRatingLabel;

    protected IPlayerFightingSquad fightingSquad;

    public event Action Cleared;

    #region FightingSquadView properties

    /// <summary>
    /// Maps each occupied slot's index to its soldier's passport, leaving gaps for empty slots. For
    /// example, soldiers in slots 0 and 2 give keys 0 and 2 only.
    /// </summary>
    public Dictionary<int, ISoldierPassport> SquadSetup
    {
        get
        {
            var setup = new Dictionary<int, ISoldierPassport>();
            for (int i = 0; i < this.squadSlots.Length; i++)
            {
                if (!this.squadSlots[i].IsEmpty)
                {
                    setup[i] = this.squadSlots[i].Item.Soldier.Passport;
                }
            }
            return setup;
        }
    }

    private AuthorizationController AuthorizationController
    {
        get
        {
            return GameContext.Game.AuthorizationController;
        }
    }

    public FightingSquadEditingSlotView[] SquadSlots
    {
        get
        {
            return this.squadSlots;
        }
    }
    #endregion

    #region FightingSquadView logic

    /// <summary>
    /// Paired with OnEnable, so the clear button and login handlers are attached only while the
    /// view is enabled.
    /// </summary>
    protected void OnDisable()
    {
        this.clearButton.Click -= this.ClearButton_Click;
        this.AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
    }

    protected void OnEnable()
    {
        this.clearButton.Click += this.ClearButton_Click;
        this.AuthorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
    }
    #endregion

    #region GameViewState members

    public void ResetState()
    {
        foreach (var fightingSquadEditingSlotView in this.squadSlots)
        {
            // Detaches this view before resetting the slot, so the next Setup, which subscribes
            // again, leaves one handler per slot.
            fightingSquadEditingSlotView.SoldierSet -= this.Slot_SoldierSet;
            fightingSquadEditingSlotView.SoldierRemoved -= this.Slot_SoldierRemoved;
            fightingSquadEditingSlotView.ResetState();
        }
    }

    public void Setup(IPlayerFightingSquad squad, IList<SquadTrooperView> trooperViews)
    {
        this.fightingSquad = squad;
        this.SetupSlots(trooperViews);
        // SlotsApeared removes this handler once the transition has been shown.
        this.slotsApearingTransition.Shown += this.SlotsApeared;
        // Hides the slots instantly, then plays the show transition from the hidden state.
        this.slotsApearingTransition.Hide(true);
        this.slotsApearingTransition.Show();
        this.UpdateSynergy();
        // Passing false skips the counter sound for the initial fill.
        this.UpdateTotalSquadRating(false);
    }
    #endregion

    #region Public implementation

    public void UpdateTotalSquadRating(bool useSfx = true)
    {
        // The old value is parsed from the label, so the label text must be an integer. The new
        // value sums the ratings of occupied slots. For example, a label of 120 and slots rated 50
        // and 90 give 140 and the counter-up sound; an equal or lower total plays counter-down.
        var items = this.squadSlots.Where(slot => !slot.IsEmpty).ToArray();
        int oldValue = Convert.ToInt32(this.squadRatingLabel.text);
        int newValue = items.Sum(slot => slot.Item != null ? slot.Item.Soldier.Rating : 0);

        foreach (var fightingSquadEditingSlotView in items)
        {
            if (fightingSquadEditingSlotView.Item != null)
            {
                fightingSquadEditingSlotView.Item.UpdateView();
            }
        }

        if (useSfx)
        {
            // Both counter sounds are stopped first, so only the newly chosen one plays.
            PersistentGenericSingleton<AudioController>.Instance.StopUISfx(AudioKeys.UISfx.CounterUp);
            PersistentGenericSingleton<AudioController>.Instance.StopUISfx(AudioKeys.UISfx.CounterDown);
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(newValue > oldValue ? AudioKeys.UISfx.CounterUp : AudioKeys.UISfx.CounterDown);
        }
        
        this.ratingAnimatedValueFx.Setup(oldValue, newValue);
        this.ratingEffectsPlayback.PlaybackFinished += this.RatingEffectsPlaybackPlaybackFinished;
        this.ratingEffectsPlayback.Play();
    }
    #endregion

    #region Event handlers

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs obj)
    {
        foreach (var slotView in this.squadSlots)
        {
            // Soldiers whose PvP cooldown is active are removed. RemoveItem raises SoldierRemoved,
            // so the squad and rating update once per removed soldier.
            if (!slotView.IsEmpty && slotView.Item.Soldier != null && slotView.Item.Soldier.PvPCooldown.CooldownActive)
            {
                var item = slotView.Item;
                slotView.RemoveItem();
                // Moves the trooper back under the reserve list parent, which RemoveItem itself
                // does not do.
                item.Reparent(this.reservedTroopersListParent);
            }
        }
    }

    private void ClearButton_Click()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.RemoveTone);
        this.ClearSlots();
        this.OnCleared();
    }

    private void RatingEffectsPlaybackPlaybackFinished()
    {
        // The handler removes itself, so the subscription added in UpdateTotalSquadRating runs
        // once per playback.
        this.ratingEffectsPlayback.PlaybackFinished -= this.RatingEffectsPlaybackPlaybackFinished;
        PersistentGenericSingleton<AudioController>.Instance.StopUISfx(AudioKeys.UISfx.CounterUp);
        PersistentGenericSingleton<AudioController>.Instance.StopUISfx(AudioKeys.UISfx.CounterDown);
    }

    private void Slot_SoldierRemoved(SquadTrooperView soldier)
    {
        this.ApplySquadChange();
        // The removed soldier is no longer in a slot, so UpdateTotalSquadRating does not refresh
        // its view; it is refreshed here instead.
        soldier.UpdateView();
    }

    private void Slot_SoldierSet(SquadTrooperView soldier)
    {
        this.ApplySquadChange();
    }
    #endregion

    #region Private implementation

    protected virtual void SlotsApeared()
    {
        this.slotsApearingTransition.Shown -= this.SlotsApeared;
        this.centerSlotsLayout.Reposition();
    }

    protected virtual void SetupSlots(IList<SquadTrooperView> trooperViews)
    {
        for (int i = 0; i < this.squadSlots.Length; i++)
        {
            FightingSquadEditingSlotView slotView = this.squadSlots[i];
            // Slots with an index below MaxCapacity are unlocked and the rest are hidden. With
            // MaxCapacity 3 and five slots, slots 0 to 2 are usable and 3 and 4 are hidden. No
            // slot is made locked here.
            bool isSlotUnlocked = i < this.fightingSquad.MaxCapacity;
            if (isSlotUnlocked)
            {
                slotView.InitializeUnlocked();
            }
            else
            {
                slotView.InitializeHidden();
            }

            var fighter = this.fightingSquad.GetFighterByIndex(i);
            if (fighter != null)
            {
                // Matches troopers by passport Id. First throws if trooperViews has no view for a
                // fighter in the squad.
                var trooper = trooperViews.First(item => item.Soldier.Passport.Id == fighter.Passport.Id);
                slotView.SetItemSilent(trooper);
                // Turning the object off and on again makes Unity rerun its components' OnDisable
                // and OnEnable after the placement.
                trooper.gameObject.SetActive(false);
                trooper.gameObject.SetActive(true);
            }
        }

        // Subscriptions are added only after every slot, including hidden ones, has been filled.
        foreach (var squadSlot in this.squadSlots)
        {
            squadSlot.SoldierSet += this.Slot_SoldierSet;
            squadSlot.SoldierRemoved += this.Slot_SoldierRemoved;
        }
        this.centerSlotsLayout.Reposition();
    }

    private void ApplySquadChange()
    {
        // The squad is updated first, so the synergy refresh reads the soldiers after SetFighters
        // has applied the new layout.
        this.UpdateSquad();
        this.UpdateTotalSquadRating(true);
        this.UpdateSynergy();
    }

    private void ClearSlots()
    {
        foreach (var slot in this.squadSlots)
        {
            if (!slot.IsEmpty)
            {
                var item = slot.Item;
                // Each RemoveItem raises SoldierRemoved, so the squad, rating and synergy are
                // updated once per removed trooper.
                slot.RemoveItem();
                item.Reparent(this.reservedTroopersListParent);
            }
        }
    }

    private void OnCleared()
    {
        var handler = this.Cleared;
        if (handler != null)
        {
            handler();
        }
    }

    private void UpdateSquad()
    {
        var setup = new Dictionary<int, ISoldierPassport>();
        for (int i = 0; i < this.squadSlots.Length; i++)
        {
            if (!this.squadSlots[i].IsEmpty)
            {
                setup[i] = this.squadSlots[i].Item.Soldier.Passport;
            }
        }
        // Replaces the squad's fighters with the current slot layout, using the same
        // index-to-passport mapping as SquadSetup.
        this.fightingSquad.SetFighters(setup);
    }

    private void UpdateSynergy()
    {
        foreach (FightingSquadEditingSlotView squadSlot in this.squadSlots)
        {
            squadSlot.RefreshSynergyState();
        }
    }
    #endregion
}
