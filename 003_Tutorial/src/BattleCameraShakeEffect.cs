/// <summary>
/// Visual effect that, when played, shakes the battle camera for 0.4 seconds.
/// </summary>
public sealed class BattleCameraShakeEffect : VisualFx
{
    private const float CAMERA_SHAKE_DURATION = 0.4f;

    public override void Play()
    {
        Singleton<BattleCameraManager>.Instance.ShakeCamera(CAMERA_SHAKE_DURATION);
    }
}
