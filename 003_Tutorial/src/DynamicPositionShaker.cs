using UnityEngine;

/// <summary>
/// Class representing game object shaker, influencing its local position.
/// </summary>
public sealed class DynamicPositionShaker : GameObjectShaker
{
    /// <summary>
    /// Constant defining the threshold from which the shake should become damped to stop.
    /// </summary>
    private const float SHAKE_DAMP_START_THRESHOLD = 0.4f;

    /// <summary>
    /// Constant defining the duration the shake.
    /// </summary>
    private const float SHAKE_DAMP_DURATION = 0.4f;

    /// <summary>
    /// The game object to shake.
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
    private Vector3 maxMagnitude = new Vector3(0.2f, 0.2f, 0.2f);

    /// <summary>
    /// Easing defining the way the game object moving during one shake wave.
    /// </summary>
    [Tooltip("Easing defining the way the game object moving during one shake wave.")]
    [SerializeField]
    private Easing waveEasing = Easing.Linear;

    /// <summary>
    /// The shake strength.
    /// </summary>
    private float shakeStrength;

    /// <summary>
    /// The shake extreme position.
    /// </summary>
    private Vector3 shakeExtremePosition;

    /// <summary>
    /// The previous shake extreme position.
    /// </summary>
    private Vector3 previousShakeExtremePosition;

    /// <summary>
    /// The shake wave time passed.
    /// </summary>
    private float shakeWaveTimePassed;

    /// <summary>
    /// The maximum shake duration.
    /// </summary>
    private float? maxShakeDuration;

    /// <summary>
    /// The shake duration.
    /// </summary>
    private float shakeDuration;

    /// <summary>
    /// The momentary shake reference point.
    /// </summary>
    private Vector3 momentaryShakeReferencePoint;

    /// <summary>
    /// Updates is shaking state.
    /// </summary>
    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so the shake offset is applied on top of any
        // movement made elsewhere in the same frame.
        if (IsShaking)
        {
            ShakeProcess();
            // Only timed shakes count elapsed time. An untimed shake runs until StopShake is
            // called.
            if (maxShakeDuration.HasValue)
            {
                shakeDuration += Time.deltaTime;
                if (shakeDuration > maxShakeDuration)
                {
                    // Ends a timed shake as soon as its time runs out and puts the target back on
                    // the reference point.
                    StopShake(0);
                }
            }
        }
    }

    /// <summary>
    /// Moves the centre of the shake. The next wave heads from the current extreme toward a new
    /// full-magnitude extreme around this point. StopShake restores this point.
    /// </summary>
    public void SetShakeReferencePoint(Vector3 referencePoint)
    {
        momentaryShakeReferencePoint = referencePoint;
        UpdateShakeWaveExtremePosition(1f);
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
        // The world position at the first start becomes the centre of every extreme and the point
        // StopShake restores.
        if (!wasShaking)
        {
            momentaryShakeReferencePoint = shakeTarget.position;
        }
        // Both extremes start on the reference point, so the first wave begins from rest rather
        // than from an extreme left by an earlier shake.
        previousShakeExtremePosition = shakeExtremePosition = momentaryShakeReferencePoint;
        UpdateShakeWaveExtremePosition(1f);
    }

    /// <summary>
    /// Starts the shake with the specified strength and duration.
    /// </summary>
    /// <param name="strength">The strength.</param>
    /// <param name="duration">The duration.</param>
    public override void StartShake(float strength, float duration)
    {
        maxShakeDuration = duration;
        StartShake(strength);
    }

    /// <summary>
    /// Stops the shake.
    /// </summary>
    public override void StopShake()
    {
        if (IsShaking)
        {
            StopShake(SHAKE_DAMP_DURATION);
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
        // Each wave moves from the previous extreme to the current one over shakeWaveDuration.
        // Once it is done, the next call picks a new extreme instead of moving.
        if (shakeWaveTimePassed < shakeWaveDuration)
        {
            shakeWaveTimePassed += Time.deltaTime;
            shakeTarget.position = Vector3.Lerp(
                previousShakeExtremePosition,
                shakeExtremePosition,
                EasingUtils.Evaluate(waveEasing, shakeWaveTimePassed / shakeWaveDuration));
        }
        else {
            // Damping is read only at a wave boundary, so magnitude drops in steps of one wave
            // rather than every frame.
            var magnitudeScale = GetMagnitudeScale();
            UpdateShakeWaveExtremePosition(magnitudeScale);
        }
    }

    /// <summary>
    /// Finds the magnitude scaling factor based on current shake duration passed time.
    /// </summary>
    /// <returns>The magnitude scaling factor.</returns>
    private float GetMagnitudeScale()
    {
        if (maxShakeDuration.HasValue)
        {
            var shakeNormalizedTimePassed = (shakeDuration / maxShakeDuration.Value);
            // Past 40% of a timed duration, magnitude falls linearly to zero at its end. Example:
            // duration 2 s, at 1.4 s the normalized time is 0.7, so damperTime is 0.3 and the
            // scale is 1 - 0.3 / 0.6 = 0.5.
            if (shakeNormalizedTimePassed > SHAKE_DAMP_START_THRESHOLD)
            {
                var damperTime = shakeNormalizedTimePassed - SHAKE_DAMP_START_THRESHOLD;
                var magnitudeScale = 1f - (1f / (1f - SHAKE_DAMP_START_THRESHOLD)) * damperTime;
                return magnitudeScale;
            }
        }

        // Untimed shakes, and the first 40% of timed ones, use the full magnitude.
        return 1f;
    }

    /// <summary>
    /// Stops the shake.
    /// </summary>
    /// <param name="dampDuration">Damp duration</param>
    private void StopShake(float dampDuration)
    {
        IsShaking = false;
        maxShakeDuration = null;
        shakeDuration = 0f;
        // Restores the most recent reference point, which SetShakeReferencePoint may have moved
        // since the start.
        shakeTarget.position = momentaryShakeReferencePoint;
        shakeStrength = 1f;
    }

    /// <summary>
    /// Updates the shake wave extreme position.
    /// </summary>
    /// <param name="magnitudeScale">The magnitude scale.</param>
    private void UpdateShakeWaveExtremePosition(float magnitudeScale)
    {
        // Zeroing elapsed time makes the extreme just reached the start of the next wave.
        shakeWaveTimePassed = 0f;
        previousShakeExtremePosition = shakeExtremePosition;
        shakeExtremePosition = GetShakeExtremePosition(maxMagnitude * shakeStrength * magnitudeScale);
    }

    /// <summary>
    /// Calculates shake extreme position.
    /// </summary>
    /// <param name="maxMagnitude">The maximal magnitude for each axis.</param>
    /// <returns>The shake extreme position.</returns>
    private Vector3 GetShakeExtremePosition(Vector3 maxMagnitude)
    {
        // Each axis offset is uniform in [-magnitude, magnitude]. A zero component keeps that axis
        // still.
        var offsetX = Random.Range(-1f, 1f) * maxMagnitude.x;
        var offsetY = Random.Range(-1f, 1f) * maxMagnitude.y;
        var offsetZ = Random.Range(-1f, 1f) * maxMagnitude.z;

        return momentaryShakeReferencePoint + new Vector3(offsetX, offsetY, offsetZ);
    }
}
