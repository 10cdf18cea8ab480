/*
 * Resolves the interaction camera from the UI camera queue by a serialized depth layer. When no
 * camera has that depth, it logs a message and returns null.
 */
using UnityEngine;

/// <summary>
/// Adds ability of obtaining UI camera using depth layer.
/// </summary>
public sealed class UICameraLinker : CameraLinker
{
    [Tooltip("Depth of the UI camera to link with the interactive object.")]
    [SerializeField]
    private int cameraDepthLayer;

    /// <inheritdoc/>
    public override Camera Camera
    {
        get
        {
            var cam = UICamerasQueue.GetCamera(cameraDepthLayer);
            if (cam == null)
            {
                Logger.Log(string.Format("Cannot find UI camera in the scene with the depth layer {0}", cameraDepthLayer));
            }

            return cam;
        }
    }
}
