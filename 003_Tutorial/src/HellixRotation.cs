using UnityEngine;

/// <summary>
/// Copies hellix's rotation to child object.
/// </summary>
public class HellixRotation : MonoBehaviour
{
    /// <summary>
    /// Reference to hellix rotator. This is outside hierarchy animation object.
    /// </summary>
    [SerializeField, Tooltip("Reference to hellix rotator. This is outside hierarchy animation object.")]
    private Transform rotator;
    /// <summary>
    /// Caches transform of the component.
    /// </summary>
    private Transform cachedTransform;

    private void Awake()
    {
        // The transform is cached once because LateUpdate reads it every frame.
        cachedTransform = transform;
    }

    private void LateUpdate()
    {
        // LateUpdate runs after animations, so the copied rotation is the rotator's final pose for
        // the frame.
        cachedTransform.localRotation = rotator.localRotation;
    }
}
