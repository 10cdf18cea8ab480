/// <summary>
/// Effects a camera anchor change can apply: a fade in, a fade out or a field-of-view tween.
/// </summary>
public enum CameraAnchorChangeEffectType
{
    FadeIn,
    FadeOut,
    TweenFov
}
