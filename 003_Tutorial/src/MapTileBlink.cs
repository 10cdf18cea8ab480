/*
 * Blinks a tile by animating the _Multiplier float on blinkRenderer's material along blinkCurve in
 * coroutines. PlayOnce runs one cycle of blinkDuration and then resets. PlayContinuous repeats 0.5
 * s cycles with 0.7 s pauses until Stop, mapping the curve through
 * continuousBlinkFunctionTransformation. Resetting writes the curve's end value and hides the
 * renderer.
 */
using System.Collections;
using UnityEngine;

public sealed class MapTileBlink : MonoBehaviour
{
	private const string MULTIPLIER_PROPERTY_NAME = "_Multiplier";
	private const float CONTINUOUS_BLINK_DELAY = 0.7f;
	private const float CONTINUOUS_BLINK_DURATION = 0.5f;

	[SerializeField]
	private Renderer blinkRenderer;
	[SerializeField]
	private SerializedAnimationCurve blinkCurve;
	[SerializeField]
	private AffineFunctionParams continuousBlinkFunctionTransformation;
	[SerializeField]
	private float blinkDuration = 0.2f;

	public void PlayOnce()
	{
		Play(false, blinkDuration);
	}

	public void PlayContinuous()
	{
		Play(true, blinkDuration);
	}

	public void Stop()
	{
		StopAllCoroutines();
		ResetBlink();
	}

	private void Play(bool continuous, float blinkDuration)
	{
		var coroutine = continuous ?
			BlinkContinuousCoroutine(CONTINUOUS_BLINK_DELAY, CONTINUOUS_BLINK_DURATION) :
			BlinkOnceCoroutine(blinkDuration);

		blinkRenderer.gameObject.SetActive(true);
		StartCoroutine(coroutine);
	}

	private void ResetBlink()
	{
		blinkRenderer.material.SetFloat(MULTIPLIER_PROPERTY_NAME, blinkCurve.Evaluate(1.0f));
		blinkRenderer.gameObject.SetActive(false);
	}

	private IEnumerator BlinkOnceCoroutine(float cycleDuration)
	{
		yield return StartCoroutine(SingleBlinkCycleCoroutine(cycleDuration, AffineFunctionParams.Linear));
		ResetBlink();
	}

	private IEnumerator BlinkContinuousCoroutine(float cyclesDelay, float cycleDuration)
	{
		while (true)
		{
			yield return StartCoroutine(SingleBlinkCycleCoroutine(cycleDuration, continuousBlinkFunctionTransformation));
			yield return new WaitForSeconds(cyclesDelay);
		}
	}

	/// <summary>
	/// Samples the curve at t / argumentScale, from 0 up to just below 1, and writes offset + scale
	/// × value each frame. For example, a 0.2 s cycle at 60 fps writes about 12 values. The end
	/// point is never written here, which is why the once-mode caller resets afterwards.
	/// </summary>
	private IEnumerator SingleBlinkCycleCoroutine(float argumentScale, AffineFunctionParams valueTransformation)
	{
		for (var t = 0.0f; t < argumentScale; t += Time.deltaTime)
		{
			var curveValue = blinkCurve.Evaluate(t / argumentScale);
			var value = valueTransformation.ValueOffset + (valueTransformation.ValueScale * curveValue);

			blinkRenderer.material.SetFloat(MULTIPLIER_PROPERTY_NAME, value);
			yield return null;
		}
	}
}
