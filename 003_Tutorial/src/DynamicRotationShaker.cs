using UnityEngine;

/// <summary>
/// Class influencing the local rotation of game object, shaking it.
/// </summary>
public sealed class DynamicRotationShaker : GameObjectShaker
{
    /// <summary>
    /// Game object to shake.
    /// </summary>
    [Tooltip("Game object to shake.")]
    [SerializeField]
    private Transform shakeTarget;

    /// <summary>
    /// Duration of one shake wave. The less this parameter - the higher frequency of shake.
    /// </summary>
    [Tooltip("Duration of one shake wave. The less this parameter - the higher frequency of shake.")]
    [SerializeField]
    private float shakeWaveDuration = 0.3f;

    /// <summary>
    /// Maximal magnitude of shaking.
    /// </summary>
    [Tooltip("Maximal magnitude of shaking.")]
    [SerializeField]
    private Vector3 maxAngles = new Vector3(0.2f, 0.2f, 0.2f);

    /// <summary>
    /// Easing defining the way the game object rotation during one shake wave.
    /// </summary>
    [Tooltip("Easing defining the way the game object rotation during one shake wave.")]
    [SerializeField]
    private Easing waveEasing = Easing.Linear;

    /// <summary>
    /// Value indicating whether the shake should be executed for local rotation.
    /// </summary>
    [Tooltip("Value indicating whether the shake should be executed for local rotation.")]
    [SerializeField]
    private bool isLocal;

    /// <summary>
    /// The shake strength.
    /// </summary>
    private float shakeStrength;

    /// <summary>
    /// The shake wave time passed.
    /// </summary>
    private float shakeWaveTimePassed;

    /// <summary>
    /// The shake duration left.
    /// </summary>
    private float? shakeDurationLeft;

    /// <summary>
    /// The shake extreme rotation.
    /// </summary>
    private Quaternion shakeExtremeRotation;

    /// <summary>
    /// The previous extreme rotation.
    /// </summary>
    private Quaternion previousExtremeRotation;

    /// <summary>
    /// The shake reference point.
    /// </summary>
    private Quaternion startShakeReferencePoint;

    /// <summary>
    /// Updates is shaking state.
    /// </summary>
    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so the shake rotation overrides rotation set
        // elsewhere in the same frame.
        if (IsShaking)
        {
            ShakeProcess();
            // The countdown runs after this frame's rotation is applied, so the last frame still
            // moves before the rotation is restored.
            TryStopExpiredShake();
        }
    }

    /// <summary>
    /// Moves the centre rotation. The next wave heads for a new extreme around it, and StopShake
    /// restores this rotation.
    /// </summary>
    public void SetShakeReferencePoint(Quaternion referencePoint)
    {
        startShakeReferencePoint = referencePoint;
        UpdateShakeWaveExtremePosition();
    }


    /// <summary>
    /// Starts the shake with the specified strength.
    /// </summary>
    /// <param name="strength">The strength.</param>
    public override void StartShake(float strength = 1f)
    {
        var wasShaking = IsShaking;
        IsShaking = true;
        shakeStrength = strength;
        // isLocal chooses which rotation is read here, and ApplyRotation writes the same one, so
        // the restore happens in the same space.
        if (!wasShaking)
        {
            startShakeReferencePoint = isLocal ? shakeTarget.localRotation : shakeTarget.rotation;
        }
        previousExtremeRotation = shakeExtremeRotation = startShakeReferencePoint;
        UpdateShakeWaveExtremePosition();
    }

    /// <summary>
    /// Starts the shake with the specified strength and duration.
    /// </summary>
    /// <param name="strength">The strength.</param>
    /// <param name="duration">The duration.</param>
    public override void StartShake(float strength, float duration)
    {
        shakeDurationLeft = duration;
        StartShake(strength);
    }

    /// <summary>
    /// Stops the shake.
    /// </summary>
    [ContextMenu("StopShake")]
    public override void StopShake()
    {
        if (IsShaking)
        {
            IsShaking = false;
            // Clearing the countdown keeps it from ending a later shake.
            shakeDurationLeft = null;
            shakeStrength = 1f;
            ApplyRotation(startShakeReferencePoint);
        }
    }

    /// <summary>
    /// Tests the shake.
    /// </summary>
    [ContextMenu("ShackeTwoSecond")]
    private void Shake()
    {
        StartShake(1f, 2f);
    }

    /// <summary>
    /// Perform shake process logic.
    /// </summary>
    private void ShakeProcess()
    {
        if (shakeWaveTimePassed < shakeWaveDuration)
        {
            shakeWaveTimePassed += Time.deltaTime;

            // Slerp follows the shortest arc between the two extreme rotations.
            var shakeRotation = Quaternion.Slerp(
                previousExtremeRotation,
                shakeExtremeRotation,
                EasingUtils.Evaluate(waveEasing, shakeWaveTimePassed / shakeWaveDuration));
            ApplyRotation(shakeRotation);
        }
        else
        {
            UpdateShakeWaveExtremePosition();
        }
    }

    /// <summary>
    /// Applies the rotation.
    /// </summary>
    /// <param name="rotation">The rotation.</param>
    private void ApplyRotation(Quaternion rotation)
    {
        if (isLocal)
        {
            shakeTarget.localRotation = rotation;
        }
        else
        {
            shakeTarget.rotation = rotation;
        }
    }

    /// <summary>
    /// Stops the shake if it stopped naturally.
    /// </summary>
    private void TryStopExpiredShake()
    {
        // A null countdown means an untimed shake, which never expires here.
        if (shakeDurationLeft.HasValue)
        {
            shakeDurationLeft -= Time.deltaTime;
            if (shakeDurationLeft.HasValue && (shakeDurationLeft <= 0f))
            {
                shakeDurationLeft = 0f;
                StopShake();
            }
        }
    }

    /// <summary>
    /// Updates the shake wave extreme position.
    /// </summary>
    private void UpdateShakeWaveExtremePosition()
    {
        shakeWaveTimePassed = 0f;
        previousExtremeRotation = shakeExtremeRotation;
        // There is no damping. Every wave uses the full maxAngles times strength until the shake
        // stops.
        shakeExtremeRotation = GetShakeExtremePosition(maxAngles * shakeStrength);
    }

    /// <summary>
    /// Calculates shake extreme rotation.
    /// </summary>
    /// <param name="maxMagnitude">The maximal magnitude for each axis.</param>
    /// <returns>The shake extreme rotation.</returns>
    private Quaternion GetShakeExtremePosition(Vector3 maxMagnitude)
    {
        // Offsets are Euler degrees in [-max, max] per axis. With the default 0.2, each axis turns
        // at most 0.2 degrees.
        var offsetX = Random.Range(-1f, 1f) * maxMagnitude.x;
        var offsetY = Random.Range(-1f, 1f) * maxMagnitude.y;
        var offsetZ = Random.Range(-1f, 1f) * maxMagnitude.z;
        // Multiplying on the right applies the offset in the reference rotation's own axes.
        var rotation = startShakeReferencePoint * Quaternion.Euler(offsetX, offsetY, offsetZ);

        return rotation;
    }
}
