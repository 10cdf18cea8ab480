/*
 * Soldier slot that reports the start of a hold gesture as a DragStarted event carrying its
 * soldier view. The hold recognizer is a required component on the same object, fetched and
 * subscribed in Awake.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(HoldInteractiveObject))]
public class ControlledSoldierSlot : SoldierSlot
{

    public event Action<PlayerAnimatedSoldierView> DragStarted;

    private HoldInteractiveObject holdRecognizer;

    private MilitaryBaseCameraManager MilitaryBaseCameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private void Awake()
    {
        holdRecognizer = GetComponent<HoldInteractiveObject>();
        holdRecognizer.HoldStarted += HoldRecognizer_HoldStarted;
    }

    private void HoldRecognizer_HoldStarted()
    {
        // The event fires only when gesture navigation is enabled and the slot holds a soldier;
        // any other hold is ignored.
        if (MilitaryBaseCameraManager.IsGestureNavigationEnabled && SoldierView != null)
        {
            OnDragStarted(SoldierView);
        }
    }

    private void OnDragStarted(PlayerAnimatedSoldierView target)
    {
        Action<PlayerAnimatedSoldierView> handler = DragStarted;
        if (handler != null) handler(target);
    }
}
