using UnityEngine;

/// <summary>
/// Adds ability of getting military base camera using uniform approach.
/// </summary>
public sealed class MilitaryBaseNavigationCameraLinker : ICameraLinker
{
    /// <inheritdoc/>
    public Camera Camera
    {
        // Looked up through the singleton on every access, not cached.
        get { return Singleton<MilitaryBaseCameraManager>.Instance.Camera; }
    }
}
