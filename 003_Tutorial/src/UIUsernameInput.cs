/*
 * UIInput subclass whose OnSelect override only forwards to the base implementation.
 */
using UnityEngine;

public class UIUsernameInput : UIInput
{
    protected override void OnSelect(bool selected)
    {
        base.OnSelect(selected);
    }
}
