/*
 * Turns two private parameterless methods, callable by name as Unity animation events, into public
 * events, raising each only when it has subscribers.
 */
using System;
using UnityEngine;

public class CheGuevaraAnimEventListener : MonoBehaviour
{
    public event Action MovePreparationFinished;
    public event Action HideBikeFinished;

    private void OnMovePreparationFinished()
    {
        if (MovePreparationFinished != null)
        {
            MovePreparationFinished();
        }
    }

    private void OnHideBikeFinished()
    {
        if (HideBikeFinished != null)
        {
            HideBikeFinished();
        }
    }
}
