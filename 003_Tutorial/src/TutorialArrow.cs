using UnityEngine;

/// <summary>
/// An arrow to point at some game object or part of UI. Arrow must be configured in assets with arrow's animation only,
/// no additional animations allowed, no rotation allowed on the root object.
/// Usage: 
/// - drag the Arrow prefab to required place in scene hierarchy;
/// - to attach to interested part of UI set correct parent for the arrow and Reset local transform;
/// - implement correct behaviour in TutorialView.
/// </summary>
public sealed class TutorialArrow : MonoBehaviour
{
    /// <summary>
    /// Play and Stop drive this animation only, so the prefab must hold nothing else to animate.
    /// </summary>
    [Tooltip("Arrow's animation.")]
    [SerializeField]
    private Animation arrowAnim;

    [Tooltip("Rotating pivot of the arrow.")]
    [SerializeField]
    private Transform rotatingPivot;

    public void Play()
    {
        this.arrowAnim.Play();
    }

    public void Stop()
    {
        this.arrowAnim.Stop();
    }

    /// <summary>
    /// Rotation goes to the pivot child, keeping the root unrotated as the summary requires.
    /// </summary>
    public void SetDirection(Quaternion arrowRotation)
    {
        rotatingPivot.localRotation = arrowRotation;
    }
}
