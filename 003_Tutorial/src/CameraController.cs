/*
 * Base for camera controllers whose behaviour can be switched via IsEnabled.
 */
using UnityEngine;

public abstract class CameraController : MonoBehaviour {
    public abstract bool IsEnabled { get; set; }
}
