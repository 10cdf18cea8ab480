/*
 * Raises SoldierDisappeared whenever its private OnSoldierDisappeared method is invoked by name;
 * with no subscribers nothing happens.
 */
using System;
using UnityEngine;

public class TeleportationInListener : MonoBehaviour
{
    public event Action SoldierDisappeared;

    private void OnSoldierDisappeared()
    {
        var handler = SoldierDisappeared;
        if (handler != null)
            handler();
    }
}
