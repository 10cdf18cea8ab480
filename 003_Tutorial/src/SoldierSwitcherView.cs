/*
 * Turns swipe gestures and two buttons into soldier selections through a generic switcher built in
 * Awake. Forward and backward switches both end in the same SoldierSelected event, which carries
 * the soldier that was switched to. Setup provides the list and the current soldier and must come
 * after Awake, since it uses the switcher that Awake creates.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierSwitcherView : MonoBehaviour
{
    public event Action<ISoldierPassport> SoldierSelected;
    
    [Tooltip("Button initiating switching backward."), SerializeField]
    private UIEventButton switchForwardButton;
    [Tooltip("Button initiating switching forward."), SerializeField]
    private UIEventButton switchBackwardButton;
    [Tooltip("Object responsible for tracking swipe gestures."), SerializeField]
    private UISwipeControl swipeTracker;

    private GameObjectsSwitcher<ISoldierPassport> soldiersSwitcher;

    private void Awake()
    {
        soldiersSwitcher = new GameObjectsSwitcher<ISoldierPassport>(swipeTracker, switchForwardButton, switchBackwardButton);
        soldiersSwitcher.SwitchForward += SoldiersSwitcher_SwitchForward;
        soldiersSwitcher.SwitchBackward += SoldiersSwitcher_SwitchBackward;
    }

    /// <summary>
    /// This is also called again with the unchanged current soldier to move the switcher back after
    /// a refused switch.
    /// </summary>
    public void Setup(IEnumerable<ISoldierPassport> soldiers, ISoldierPassport current)
    {
        soldiersSwitcher.Setup(soldiers, current);
    }

    private void SoldiersSwitcher_SwitchBackward(ISoldierPassport soldierPassport)
    {
        OnSoldierSelected(soldierPassport);
    }

    private void SoldiersSwitcher_SwitchForward(ISoldierPassport soldierPassport)
    {
        OnSoldierSelected(soldierPassport);
    }

    /// <summary>
    /// The handler is copied before the null check, so a concurrent unsubscribe cannot cause a null
    /// invocation.
    /// </summary>
    private void OnSoldierSelected(ISoldierPassport soldierPassport)
    {
        var handler = SoldierSelected;
        if (handler != null)
        {
            handler(soldierPassport);
        }
    }
}
