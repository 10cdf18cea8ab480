/*
 * Shows one floating label above a bound transform. Setup fills the label and records the current
 * scale. Show then starts a coroutine that waits, launches the attached flight behaviour and
 * drives fade and scale from the settings curves. When it ends, the hint resets itself and raises
 * ShowFinished. Setup must run before Show, because the scale animation is relative to the scale
 * Setup captured. Unscaled time is used throughout, so a time scale of zero does not freeze hints.
 */
using UnityEngine;
using System.Collections;
using System;

public sealed class Hint : MonoBehaviour
{
    [SerializeField]
    private UISingleLineLabelWithIcons messageLabel;
    [SerializeField]
    private HintSettings settings;

    private Transform myTransform;
    private Vector3 initialScale;
    private Coroutine showCoroutine;

    public Hint()
    {
    }

    /// <summary>
    /// Show sets this and CleanUp clears it. The controller counts active hints that share the same
    /// value to stagger and spread them.
    /// </summary>
    public Transform BoundTransform { get; private set; }

    public FlightBehaviour FlightBehaviour { get; private set; }

    public event Action<Hint> ShowFinished;

    private void Awake()
    {
        this.myTransform = this.transform;
        this.FlightBehaviour = this.gameObject.GetComponent<FlightBehaviour>();
    }

    public void Setup(string text, Color textColor, string spriteName)
    {
        if (this.showCoroutine != null)
        {
            this.StopCoroutine(this.showCoroutine);
        }

        this.messageLabel.Setup(text, spriteName);
        this.messageLabel.TextColor = textColor;
        // Captured so that CleanUp can restore the scale after the animation has multiplied it by
        // scaleModifier.
        this.initialScale = this.myTransform.localScale;
    }

    public void Show(Transform boundTransform, float delay, float hintShowingTime, float scaleModifier)
    {
        this.messageLabel.Alpha = 0;
        this.BoundTransform = boundTransform;

        this.showCoroutine = StartCoroutine(this.ShowWithDelay(delay, scaleModifier, hintShowingTime));
    }

    private void CleanUp()
    {
        this.BoundTransform = null;
        if (this.showCoroutine != null)
        {
            this.StopCoroutine(this.showCoroutine);
        }

        this.messageLabel.Alpha = 0;
        this.myTransform.localScale = this.initialScale;
    }

    private IEnumerator ShowWithDelay(float delay, float scaleModifier, float showingTime)
    {
        // The start point is StartHeightOffset above the bound object at the moment the coroutine
        // begins, and later movement of that object is not followed.
        Vector3 initialPosition = this.BoundTransform.position + Vector3.up * this.settings.StartHeightOffset;
        Vector3 targetPosition = new Vector3(initialPosition.x, initialPosition.y + this.settings.FinalHintOffset, initialPosition.z);
        this.transform.position = initialPosition;
        yield return new WaitForSecondsRealtime(delay);

        this.FlightBehaviour.StartFlightToPosition(initialPosition, targetPosition, showingTime);
        float t = 0;
        while (t <= showingTime)
        {
            // t / showingTime maps elapsed time onto 0..1 of each curve. For example, 0.5 s into a
            // 2 s show evaluates both curves at 0.25.
            float scaleLerpValue = this.settings.ScaleCurve.Evaluate(t / showingTime);
            this.messageLabel.Alpha = this.settings.FadeCurve.Evaluate(t / showingTime);
            this.myTransform.localScale = Vector3.Lerp(this.initialScale, this.initialScale * scaleModifier, scaleLerpValue);

            yield return null;
            t += Time.unscaledDeltaTime;
        }

        this.HintShowingFinished();
    }

    private void OnShowFinished(Hint hint)
    {
        var handler = this.ShowFinished;
        if (handler != null)
        {
            handler(hint);
        }
    }

    private void HintShowingFinished()
    {
        this.CleanUp();
        this.OnShowFinished(this);
    }
}
