/*
 * Holds the options for one camera navigation: a set of flag-like parameterless options and an
 * optional look-at target. Each flag property scans the option array and is true when the matching
 * option appears at least once, so order and duplicates make no difference.
 */
using UnityEngine;

public sealed class CameraNavigationOptionsSet
{
    private readonly CameraNavigationParameterlessOption[] parameterlessOptions;

    /// <summary>
    /// Called with no options, params yields an empty array, so every flag reads false.
    /// </summary>
    public CameraNavigationOptionsSet(params CameraNavigationParameterlessOption[] parameterlessOptions)
    {
        this.parameterlessOptions = parameterlessOptions;
    }

    public CameraNavigationOptionsSet(Vector3 lookAtTarget, params CameraNavigationParameterlessOption[] parameterlessOptions)
        : this(parameterlessOptions)
    {
        LookAtTargetOption = new CameraNavigationLookAtTargetOption(lookAtTarget);
    }

    /// <summary>
    /// Returns a new instance on each read, with no flags and no look-at target.
    /// </summary>
    public static CameraNavigationOptionsSet Empty
    {
        get { return new CameraNavigationOptionsSet(); }
    }

    /// <summary>
    /// Null unless the constructor with a look-at position was used; callers test it for null to
    /// choose between a look-at and a plain anchor change.
    /// </summary>
    public CameraNavigationLookAtTargetOption LookAtTargetOption { get; private set; }

    public bool IsInstantNavigation
    {
        get
        {
            foreach (CameraNavigationParameterlessOption option in parameterlessOptions) {
                if (option == CameraNavigationParameterlessOption.InstantNavigation) {
                    return true;
                }
            }
            return false;
        }
    }

    public bool ShowDefaultScreenAfterNavigation
    {
        get
        {
            foreach (CameraNavigationParameterlessOption option in parameterlessOptions) {
                if (option == CameraNavigationParameterlessOption.ShowDefaultScreen) {
                    return true;
                }
            }
            return false;
        }
    }

    public bool ApplyFadeEffect
    {
        get
        {
            foreach (CameraNavigationParameterlessOption option in parameterlessOptions) {
                if (option == CameraNavigationParameterlessOption.ApplyFadeEffect) {
                    return true;
                }
            }
            return false;
        }
    }
}

public sealed class CameraNavigationLookAtTargetOption
{
    public CameraNavigationLookAtTargetOption(Vector3 targetGlobalPosition)
    {
        TargetGlobalPosition = targetGlobalPosition;
    }

    /// <summary>
    /// World-space position that is passed on as the look target of the anchor change.
    /// </summary>
    public Vector3 TargetGlobalPosition { get; private set; }
}
