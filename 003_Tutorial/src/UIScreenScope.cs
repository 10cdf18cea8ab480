/*
 * Base for scopes tied to menu screen state. Subclasses define IsActive, and StartTracking
 * launches a coroutine that polls it once per frame. Entered or Exit is raised whenever the value
 * flips. The starting value is recorded without raising an event, so only later changes are
 * reported.
 */
using System;
using System.Collections;

public abstract class UIScreenScope : IUIScope
{
    public abstract bool IsActive { get; }

    public event Action Entered;
    public event Action Exit;

    private bool wasScopeActive;
    private CoroutineExecution trackingCoroutine;

    public void StopTracking()
    {
        // Does nothing when tracking never started; after stopping, no more events are raised.
        if (trackingCoroutine != null)
        {
            trackingCoroutine.Stop();
        }
    }

    protected void StartTracking()
    {
        wasScopeActive = IsActive;
        trackingCoroutine = CoroutineUtils.StartCoroutine(TrackingCoroutine());
    }

    private IEnumerator TrackingCoroutine()
    {
        while (true)
        {
            // Yielding before the first check means a change in the starting frame is seen on the
            // next frame. A flip and flip back within one frame raises nothing.
            yield return null;

            if (wasScopeActive != IsActive)
            {
                if (wasScopeActive)
                {
                    OnExit();
                }
                else
                {
                    OnEntered();
                }

                // The stored state is toggled rather than re-read, since it is known to differ
                // from IsActive here.
                wasScopeActive = !wasScopeActive;
            }
        }
    }

    private void OnEntered()
    {
        Action handler = Entered;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnExit()
    {
        Action handler = Exit;
        if (handler != null)
        {
            handler();
        }
    }
}
