/*
 * Turns a long press on a soldier slot into a drag-start event that carries the soldier standing
 * in the slot. It takes the hold recognizer and the slot from its own object, where the attributes
 * require them. On each hold start it looks up the soldier under the slot's pivot. The event fires
 * only while gesture navigation is enabled in the military base camera manager and a soldier is
 * found.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(HoldInteractiveObject))]
[RequireComponent(typeof(SoldierSlot))]
public class SoldierDragDropHandler : MonoBehaviour
{
    private HoldInteractiveObject holdRecognizer;
    private SoldierSlot soldierSlot;

    public event Action<FightingAnimatedSoldier> DragStarted;

    public bool HasSoldier
    {
        get
        {
            return !this.soldierSlot.IsEmpty;
        }
    }

    public Transform Pivot
    {
        get
        {
            return this.soldierSlot.SoldierPivot;
        }
    }

    public FightingAnimatedSoldier AnimatedSoldier
    {
        get
        {
            return GetSoldier();
        }
    }

    private MilitaryBaseCameraManager MilitaryBaseCameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private void Awake()
    {
        this.holdRecognizer = GetComponent<HoldInteractiveObject>();
        this.soldierSlot = GetComponent<SoldierSlot>();
        this.holdRecognizer.HoldStarted += HoldRecognizer_HoldStarted;
    }

    private FightingAnimatedSoldier GetSoldier()
    {
        // Searches the pivot and its children, so the soldier model must be parented under the
        // pivot; returns null when none is there.
        return this.Pivot.GetComponentInChildren<FightingAnimatedSoldier>();
    }

    private void HoldRecognizer_HoldStarted()
    {
        // While gesture navigation is off, holds are ignored and cannot start a drag.
        if (this.MilitaryBaseCameraManager.IsGestureNavigationEnabled)
        {
            FightingAnimatedSoldier soldier = GetSoldier();
            if (soldier != null)
            {
                OnDragStarted(soldier);
            }
        }
    }

    private void OnDragStarted(FightingAnimatedSoldier target)
    {
        var handler = DragStarted;
        if (handler != null)
        {
            handler(target);
        }
    }
}
