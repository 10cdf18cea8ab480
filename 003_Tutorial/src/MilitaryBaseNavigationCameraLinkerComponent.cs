using UnityEngine;

/// <summary>
/// Adds ability of getting military base camera using uniform approach (uses component).
/// </summary>
public sealed class MilitaryBaseNavigationCameraLinkerComponent : CameraLinker
{
    /// <inheritdoc/>
    public override Camera Camera
    {
        // Component form of the base camera lookup, for objects that expect a CameraLinker.
        get { return Singleton<MilitaryBaseCameraManager>.Instance.Camera; }
    }
}
