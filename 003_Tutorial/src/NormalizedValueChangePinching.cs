/*
 * Turns pinch gestures into a value that is normally kept in [0, 1]. Pinch moves push a target
 * value, which may overshoot by a small spring margin on either side. When a pinch ends or a
 * finger touches down, the target is clamped back into range and a weaker spring factor is used.
 * Each Update, while calculation is enabled, Value eases toward the target by smoothness times the
 * active spring factor. SetValue lets code set the value directly or make it the eased target.
 */
using System;
using UnityEngine;

public sealed class NormalizedValueChangePinching : MonoBehaviour
{
    private const float PATTERN_SCREEN_WIDTH = 1334f;
    private const float SPEED_FACTOR = 0.01f;
    private const float MIN_VALUE = 0f;
    private const float MAX_VALUE = 1f;

    [Tooltip("Value indicating whether the value change calculation is currently enabled.")]
    [SerializeField]
    private bool isEnabledCalculation;

    private float targetValue;
    /// <summary>
    /// Starts at 0, so Update leaves Value unchanged until a gesture handler sets this to 1 or to
    /// springStrength.
    /// </summary>
    private float activeSpringFactor;

    [Tooltip("Value indicating whether the input influences the value change.")]
    [SerializeField]
    private bool isTrackingInput = true;

    [Tooltip("Speed of the value change.")]
    [SerializeField]
    private float speed = 1f;

    [Tooltip("Value defining how smooth the movement inertia (acceleration/deceleration) is.")]
    [SerializeField]
    [Range(0, 1)]
    private float smoothness = 0.44f;

    [Tooltip("Maximal extra value change beyond one.")]
    [SerializeField]
    private float maxSpringNormalizedExtension = 0.08f;

    [Tooltip("Maximal extra value change down beyond zero.")]
    [SerializeField]
    private float maxSpringNormalizedSqueeze = 0.08f;

    [Tooltip("Value defining how fast the value will return to fit the bounds if extended beyond.")]
    [SerializeField]
    private float springStrength = 0.2f;

    /// <summary>
    /// Replaced in Awake by a factor based on screen width.
    /// </summary>
    private float speedFactor = 1f;

    public float Value { get; private set; }

    public bool IsEnabledCalculation
    { 
        get { return this.isEnabledCalculation; } 
        set { this.isEnabledCalculation = value; } 
    }

    public bool IsTrackingInput
    { 
        get { return this.isTrackingInput; } 
        set { this.isTrackingInput = value; } 
    }

    public float Smoothness
    { 
        get { return this.smoothness; } 
    }

    private float MinForcedValue
    {
        get { return MIN_VALUE - this.maxSpringNormalizedSqueeze; }
    }

    private float MaxForcedValue
    {
        get { return MAX_VALUE + this.maxSpringNormalizedExtension; }
    }

    private float Speed
    {
        get { return this.speed * this.speedFactor; }
    }

    private void Awake()
    {
        // Scales speed to screen width. For example, on a 667-pixel screen the factor is 0.01 × 2
        // = 0.02, so the same pinchDelta moves the value twice as far as on a 1334-pixel screen.
        this.speedFactor = SPEED_FACTOR * (PATTERN_SCREEN_WIDTH / Screen.width);
    }

    private void OnEnable()
    {
        // Handlers are attached on enable and removed in OnDisable with the same delegates, so a
        // disabled component gets no gesture events.
        FingerGestures.OnPinchBegin += this.FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchMove += this.FingerGestures_OnPinchMove;
        FingerGestures.OnPinchEnd += this.FingerGestures_OnPinchEnd;
        FingerGestures.OnFingerDown += this.FingerGestures_OnFingerDown;
    }

    private void OnDisable()
    {
        FingerGestures.OnPinchBegin -= this.FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchMove -= this.FingerGestures_OnPinchMove;
        FingerGestures.OnPinchEnd -= this.FingerGestures_OnPinchEnd;
        FingerGestures.OnFingerDown -= this.FingerGestures_OnFingerDown;
    }

    private void Update()
    {
        if (this.isEnabledCalculation)
        {
            // Mathf.Lerp clamps t. During a pinch t is 0.44 and Value covers 44% of the gap per
            // frame; after release with springStrength 0.2 it is 0.088, a slower return.
            this.Value = Mathf.Lerp(this.Value, this.targetValue, this.smoothness * this.activeSpringFactor);
        }
    }

    public void SetValue(float value, bool animate = false)
    {
        // Input outside [0, 1] is clamped. When animate is true only the target changes, so motion
        // waits for Update, calculation being enabled and a nonzero spring factor.
        value = Mathf.Clamp01(value);

        if (animate)
        {
            this.targetValue = value;
        }
        else
        {
            this.Value = value;
            this.targetValue = value;
        }
    }

    private void ReleaseSpring()
    {
        this.activeSpringFactor = 1;
    }

    private void ActivateSpring()
    {
        this.activeSpringFactor = this.springStrength;
        // This clamp pulls an overshoot back into range. For example, a target of 1.05 becomes 1,
        // and Value eases down from there.
        this.targetValue = Mathf.Clamp01(this.targetValue);
    }

    private void UpdateTargetValue(float pinchDelta)
    {
        float currSpeed = GetCurrentSpeed(pinchDelta);
        float adjustment = pinchDelta * currSpeed;
        // The overshoot bound comes from the spring margins: by default the target stays within
        // [-0.08, 1.08] while pinching.
        this.targetValue = Mathf.Clamp(this.targetValue + adjustment, this.MinForcedValue, this.MaxForcedValue);
    }

    private float GetCurrentSpeed(float pinchDelta)
    {
        // Both factor methods return 1, so the result is Speed alone whatever the sign of
        // pinchDelta.
        float springSpeedFactor = pinchDelta > 0 ? this.GetSpringExtensionSpeedFactor() : this.GetSpringSqeezeSpeedFactor();
        return this.Speed * springSpeedFactor;
    }

    private float GetSpringSqeezeSpeedFactor()
    {
        return 1f;
    }

    private float GetSpringExtensionSpeedFactor()
    {
        return 1f;
    }

    private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (this.isTrackingInput)
        {
            this.ReleaseSpring();
        }
    }

    private void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float pinchDelta)
    {
        if (this.isTrackingInput)
        {
            this.ReleaseSpring();
            this.UpdateTargetValue(pinchDelta);
        }
    }

    private void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (this.isTrackingInput)
        {
            this.ActivateSpring();
        }
    }

    /// <summary>
    /// A new finger touching down treats any pinch in progress as released and springs the target
    /// back into range.
    /// </summary>
    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (this.isTrackingInput)
        {
            this.ActivateSpring();
        }
    }
}
