/*
 * Carries a tap interactive object together with a global interaction point; both are set once in
 * the constructor.
 */
using UnityEngine;

public sealed class ObjectInteractionEventArgs
{
    public ObjectInteractionEventArgs(TapInteractiveObject interactiveObject, Vector3 globalInteractionPoint)
    {
        InteractiveObject = interactiveObject;
        GlobalInteractionPoint = globalInteractionPoint;
    }

    public TapInteractiveObject InteractiveObject { get; private set; }

    public Vector3 GlobalInteractionPoint { get; private set; }
}
