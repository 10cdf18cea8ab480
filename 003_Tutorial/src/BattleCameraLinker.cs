using UnityEngine;

/// <summary>
/// Adds ability of getting battle interface camera using uniform approach.
/// </summary>
public sealed class BattleCameraLinker : ICameraLinker
{
    /// <inheritdoc/>
    public Camera Camera
    {
        // Resolved on every access, so it follows whichever fading camera the manager holds at the
        // time.
        get { return Singleton<BattleCameraManager>.Instance.FadingCamera.Camera; }
    }
}
