/*
 * Shows an opponent army as a line of slots and forwards taps on them. SetSoldiers rebuilds the
 * line only when the given soldiers differ from the current slots. A rebuild unsubscribes from the
 * old slots and has the slot creator fill slots on the opponent view layer. It then lays the
 * filled slots out along X and subscribes to each slot's SoldierSelected, which is raised again as
 * this class's own event. Background show and hide switch the plane's active state and set its
 * material alpha, either at once or with a fade.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Helper controlling the opponent's army slots creations, filling and clearing.
/// </summary>
public sealed class OpponentArmySlotsController : MonoBehaviour, ISoldiersDispositionController
{
    private const float FADE_DURATION = 0.3f;
    private const string OPPONENT_VIEW_LAYER = "OpponentView";

    [SerializeField]
    private OpponentSlotsCreator slotsCreator;

    [SerializeField]
    private GameObject backgroundPlane;

    [SerializeField]
    private float distanceBetweenSlots = 1f;

    [SerializeField]
    private bool centered = true;

    /// <summary>
    /// Filled slots from the last rebuild, in soldier order. This is null until SetSoldiers first
    /// runs. SoldiersLine and GetSoldierDisposition dereference it directly, so they need
    /// SetSoldiers to have been called.
    /// </summary>
    private IList<OpponentSoldierSlot> slots;

    /// <inheritdoc />
    public event Action<SoldierDispositionInfo> SoldierSelected;

    /// <inheritdoc />
    public IList<ISoldierPassport> SoldiersLine
    {
        get
        {
            var soldiers = new List<ISoldierPassport>(slots.Count);
            foreach (var slot in slots)
            {
                soldiers.Add(slot.Soldier.Passport);
            }

            return soldiers;
        }
    }

    /// <inheritdoc />
    public void SetSoldiers(IList<ISoldier> soldiers)
    {
        // The same soldiers in the same order, compared by reference, keep the existing slots,
        // subscriptions and positions. Any difference, even one swapped pair, rebuilds everything.
        if (!IsSameArmy(soldiers))
        {
            ClearSoldiers();
            slotsCreator.SetSoldiers(soldiers, OPPONENT_VIEW_LAYER);
            slots = slotsCreator.GetFilledSlots();

            var arrangement = new LineObjectsArrangement(distanceBetweenSlots, centered);
            // GetFilledSlots builds a new list on each call, but it holds the same slot objects in
            // the same order as the list stored in slots.
            arrangement.Reposition(slotsCreator.GetFilledSlots());

            foreach (var slot in slots)
            {
                slot.SoldierSelected += Slot_SoldierSelected;
            }
        }
    }

    /// <inheritdoc />
    public SoldierDispositionInfo GetSoldierDisposition(ISoldierPassport soldierPassport)
    {
        foreach (var slot in slots)
        {
            if (slot.Soldier.Passport.Id == soldierPassport.Id)
            {
                return slot.GetDispositionInfo();
            }
        }

        // Returns null when no slot holds a soldier whose passport Id matches.
        return null;
    }

    /// <inheritdoc />
    public void ShowSoldiers()
    {
        slotsCreator.Show();
    }

    /// <inheritdoc />
    public void HideSoldiers()
    {
        slotsCreator.Hide();
    }

    /// <inheritdoc />
    public void ClearSoldiers()
    {
        ClearSlots();
        slotsCreator.ClearSlots();
    }

    /// <inheritdoc />
    public void ShowBackground(bool animated)
    {
        backgroundPlane.SetActive(true);
        SetBackgroundAlpha(1f, animated);
    }

    /// <inheritdoc />
    public void HideBackground()
    {
        backgroundPlane.SetActive(false);
        SetBackgroundAlpha(0f, false);
    }

    /// <summary>
    /// An animated change goes through TweenAlpha over FADE_DURATION; otherwise the alpha of the
    /// material colour is written at once. HideBackground uses the immediate path to store alpha 0
    /// on the material.
    /// </summary>
    private void SetBackgroundAlpha(float alpha, bool animated)
    {
        if (animated)
        {
            TweenAlpha.Begin(backgroundPlane, FADE_DURATION, alpha);
        }
        else
        {
            var renderer = backgroundPlane.GetComponent<Renderer>();
            var color = renderer.material.color;
            color.a = alpha;
            renderer.material.color = color;
        }
    }

    private void ClearSlots()
    {
        // Only unsubscribes. The list itself stays until the next SetSoldiers replaces it.
        if (slots != null)
        {
            foreach (var slot in slots)
            {
                slot.SoldierSelected -= Slot_SoldierSelected;
            }
        }
    }

    private bool IsSameArmy(IList<ISoldier> soldiers)
    {
        // Example: the slots hold A, B. Passing A, B returns true; B, A or A, B, C returns false.
        // A null slots list means nothing has been shown yet.
        if (slots == null || soldiers.Count != slots.Count)
        {
            return false;
        }

        for (var i = 0; i < soldiers.Count; i++)
        {
            if (!ReferenceEquals(soldiers[i], slots[i].Soldier))
            {
                return false;
            }
        }

        return true;
    }

    private void OnSoldierSelected(SoldierDispositionInfo disposition)
    {
        if (SoldierSelected != null)
        {
            SoldierSelected(disposition);
        }
    }

    private void Slot_SoldierSelected(SoldierDispositionInfo disposition)
    {
        OnSoldierSelected(disposition);
    }
}
