/*
 * Shows a tile's exploration state as a mark. Discovered swaps in its material at once, explored
 * swaps in another material and fades it in along appearCurve over appearTime, and unknown hides
 * the mark. TrySetState makes each call act only when the state actually changes.
 */
using System.Collections;
using UnityEngine;

public sealed class MapTileExplorationStateMark : MonoBehaviour
{
	private const string MULTIPLIER_PROPERTY_NAME = "_Multiplier";

	[SerializeField]
	private Renderer tileMark;
	
	[SerializeField]
	private Material discoveredMaterial;
	[SerializeField]
	private Material exploredMaterial;

	[SerializeField]
	private SerializedAnimationCurve appearCurve;
	[SerializeField]
	private float appearTime = 0.3f;

	/// <summary>
	/// Starts as Unknown, the enum's default value, so a first SetUnknown call changes nothing.
	/// </summary>
	private State state;
	private Coroutine appearingCoroutine;

	public void SetDiscovered()
	{
		if (TrySetState(State.Discovered))
		{
			// A running fade is stopped so that it cannot keep writing the multiplier on the newly
			// assigned material.
			StopAppearingAnimation();
			tileMark.gameObject.SetActive(true);
			tileMark.material = discoveredMaterial;
		}
	}

	public void SetExplored()
	{
		if (TrySetState(State.Explored))
		{
			tileMark.gameObject.SetActive(true);
			tileMark.material = exploredMaterial;

			PlayAppearingAnimation();
		}
	}

	public void SetUnknown()
	{
		if (TrySetState(State.Unknown))
		{
			StopAppearingAnimation();
			tileMark.gameObject.SetActive(false);
		}
	}
	
	private IEnumerator AppearCoroutine()
	{
		for (var t = 0.0f; t < appearTime; t += Time.deltaTime)
		{
			tileMark.material.SetFloat(MULTIPLIER_PROPERTY_NAME, appearCurve.Evaluate(t / appearTime));
			yield return null;
		}

		// The loop stops before t reaches appearTime, so the end value is written once more
		// explicitly.
		tileMark.material.SetFloat(MULTIPLIER_PROPERTY_NAME, appearCurve.Evaluate(1.0f));
	}

	private void PlayAppearingAnimation()
	{
		var finalCurveValue = appearCurve.Evaluate(1.0f);
		var currentCurveValue = tileMark.material.GetFloat(MULTIPLIER_PROPERTY_NAME);

		// Skips the fade when the material already holds the final curve value.
		if (!Mathf.Approximately(finalCurveValue, currentCurveValue))
		{
			appearingCoroutine = StartCoroutine(AppearCoroutine());
		}
	}

	private void StopAppearingAnimation()
	{
		if (appearingCoroutine != null)
		{
			StopCoroutine(appearingCoroutine);
			appearingCoroutine = null;
		}
	}
	
	private bool TrySetState(State state)
	{
		if (this.state == state)
		{
			return false;
		}

		this.state = state;
		return true;
	}

	private enum State
	{
		Unknown,
		Discovered,
		Explored
	}
}
