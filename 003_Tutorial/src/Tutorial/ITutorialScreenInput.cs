/*
 * Declares a screen click event and a settable flag that marks tutorial screen input as blocked.
 */
using System;

namespace Tutorial
{
    public interface ITutorialScreenInput
    {
        event Action ScreenClick;

        bool IsInputBlocked { get; set; }
    }
}
