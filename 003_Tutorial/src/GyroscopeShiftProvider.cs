/*
 * Turns the device's rotation rate into an accumulated tilt for the bounded shifter. Each
 * GetShiftAmount call adds the scaled rotation rate to a stored tilt, clamps each axis to the
 * range -1 to 1 and multiplies it by the caller's bounds, so the result never exceeds the bounds
 * on either axis. Activate enables the gyroscope and resets the tilt to zero, and Deactivate
 * disables it while keeping the stored tilt. An optional on-screen panel shows raw gyroscope
 * readings and lets the shift speed be tuned.
 */
using UnityEngine;

/// <summary>
/// Class providing shifting feature using device's gyroscope data.
/// </summary>
public sealed class GyroscopeShiftProvider : GameObjectShiftProvider
{
    /// <summary>
    /// Minimal normalized tilt factor.
    /// </summary>
    private const int MIN_NORMALIZED_TILT = -1;

    /// <summary>
    /// Maximal normalized tilt factor.
    /// </summary>
    private const int MAX_NORMALIZED_TILT = 1;

    /// <summary>
    /// Factor to apply onto the acceleration data.
    /// </summary>
    [Tooltip("Value defining the speed of shift incrementing.")]
    [SerializeField]
    private float shiftSpeed = 0.1f;

    /// <summary>
    /// Value indicating whether the debug is enabled.
    /// </summary>
    [Tooltip("Value indicating whether the debug is enabled.")]
    [SerializeField]
    private bool isDebugEnabled = true;

    /// <summary>
    /// The current normalized tilt.
    /// </summary>
    private Vector2 currentNormalizedTilt = Vector2.zero;

    public override bool IsSupported
    {
        get
        {
            // Reports support inside the editor on any platform, otherwise only on the iPhone
            // player when a gyroscope exists.
            var isDeviceMobile = Application.platform == RuntimePlatform.IPhonePlayer;
            return Application.isEditor || (isDeviceMobile && SystemInfo.supportsGyroscope);
        }
    }

    public override void Activate()
    {
        if (SystemInfo.supportsGyroscope)
        {
            Input.gyro.enabled = true;
            // Resetting here makes each activation start from the centred position rather than the
            // last tilt.
            currentNormalizedTilt = Vector2.zero;
        }
    }

    public override void Deactivate()
    {
        if (SystemInfo.supportsGyroscope)
        {
            Input.gyro.enabled = false;
        }
    }

    /// <summary>
    /// When unsupported the zero result leaves the shifter at its reference point.
    /// </summary>
    public override Vector2 GetShiftAmount(Vector2 shiftBounds)
    {
        if (IsSupported)
        {
            return GetGyroscopeTilt(shiftBounds);
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Finds the gyroscope tilt.
    /// </summary>
    /// <param name="shiftBounds">Shift bounds.</param>
    /// <returns>Current tilt.</returns>
    private Vector2 GetGyroscopeTilt(Vector2 shiftBounds)
    {
        var attitude = Input.gyro.rotationRateUnbiased;
        // Rotation about the device's y axis drives horizontal tilt with its sign flipped, and
        // rotation about x drives vertical tilt; for example a y rate of 2 with speed 0.1 moves x
        // tilt by -0.2 per call.
        currentNormalizedTilt += new Vector2(-attitude.y * this.shiftSpeed, attitude.x * this.shiftSpeed);
        // Clamping the stored value keeps the tilt from building up past the edge, so turning back
        // moves the object at once.
        var normalizedX = Mathf.Clamp(currentNormalizedTilt.x, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);
        var normalizedY = Mathf.Clamp(currentNormalizedTilt.y, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);
        currentNormalizedTilt = new Vector2(normalizedX, normalizedY);

        // A full tilt of 1 maps to the whole bound, so with an x bound of 0.1 a tilt of -0.2 gives
        // a shift of -0.02.
        return new Vector2(
            shiftBounds.x * currentNormalizedTilt.x,
            shiftBounds.y * currentNormalizedTilt.y);
    }

    /// <summary>
    /// Finds the gyroscope tilt from mouse shift.
    /// </summary>
    /// <param name="shiftBounds">Shift bounds.</param>
    /// <returns>Current tilt.</returns>
    private Vector2 GetEditorMouseShift(Vector2 shiftBounds)
    {
        var mouseMoveX = Input.GetAxis("Mouse X");
        var mouseMoveY = Input.GetAxis("Mouse Y");
        currentNormalizedTilt += new Vector2(mouseMoveX * this.shiftSpeed, mouseMoveY * this.shiftSpeed);
        var normalizedX = Mathf.Clamp(currentNormalizedTilt.x, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);
        var normalizedY = Mathf.Clamp(currentNormalizedTilt.y, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);
        currentNormalizedTilt = new Vector2(normalizedX, normalizedY);

        return new Vector2(
            shiftBounds.x * currentNormalizedTilt.x,
            shiftBounds.y * currentNormalizedTilt.y);
    }

    /// <summary>
    /// Unlike the shifter's panel, this one is drawn regardless of activation whenever debugging is
    /// on.
    /// </summary>
    private void OnGUI()
    {
        if (isDebugEnabled)
        {
            GUI.BeginGroup(new Rect(Screen.width - 600, Screen.height / 2f - 160f, 600, 240));
            GUI.Label(
                new Rect(0, 0, 600, 80),
                string.Format("Raw gyro: {0}", Input.gyro.attitude.eulerAngles));
            GUI.Label(
                new Rect(0, 160, 600, 80),
                string.Format("Rate: {0}", Input.gyro.rotationRateUnbiased));
            // Shift speed can be tuned live between 0.01 and 5.
            shiftSpeed = DrawSlider(new Rect(0, 240, 600, 80), "factor:", shiftSpeed, 0.01f, 5f);
            GUI.EndGroup();
        }
    }

    private float DrawSlider(Rect groupRect, string name, float value, float min, float max)
    {
        GUI.BeginGroup(groupRect);
        GUI.Label(new Rect(0, 0, 70, groupRect.height), name);
        value = GUI.HorizontalSlider(new Rect(70, 0, 450, groupRect.height), value, min, max);
        // The value text is formatted with the current culture.
        GUI.Label(new Rect(520, 0, 80, groupRect.height), value.ToString());
        GUI.EndGroup();

        return value;
    }
}
