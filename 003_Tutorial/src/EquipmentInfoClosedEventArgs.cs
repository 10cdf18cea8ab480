using System;

/// <summary>
/// Carries the action that the equipment info popup runs once it has hidden.
/// </summary>
public sealed class EquipmentInfoClosedEventArgs : EventArgs
{
    public EquipmentInfoClosedEventArgs(Action onAfterHideCallback)
    {
        OnAfterHideCallback = onAfterHideCallback;
    }

    public Action OnAfterHideCallback { get; private set; }
}
