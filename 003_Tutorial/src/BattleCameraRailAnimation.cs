/*
 * Plays a named clip on a camera Animation by setting its normalized time from elapsed time
 * instead of the clip's own speed, easing toward that target each frame, and optionally shakes
 * while playing. Play starts a run, and Reset returns the clip to its first frame.
 */
using UnityEngine;

/// <summary>
/// Special case animation launcher.
/// </summary>
public sealed class BattleCameraRailAnimation : MonoBehaviour
{
	[Range(0f, 1f)]
	[SerializeField]
	private float smoothness = 0.44f;

	[SerializeField]
	private float duration = 20f;

	[SerializeField]
	private Animation camAnimation;

	[SerializeField]
	private string animationName;

	[SerializeField]
	[Dranera.Utils.Unity.Editor.OptionalProperty]
	private GameObjectShaker shaker;

	private AnimationState animationState;

	private float startTime;

	private bool isPlaying;

	private void Start()
	{
		animationState = camAnimation[animationName];
	}

	private void Update()
	{
		if (isPlaying)
		{
			// The target is the fraction of duration elapsed, e.g. 5 s into 20 s gives 0.25; with
			// smoothness 0.44, a state at 0 moves to 0.11 on this frame.
			float t = Mathf.Clamp01((Time.time - startTime) / duration);
			animationState.normalizedTime = Mathf.Lerp(animationState.normalizedTime, t, smoothness);
		}
	}

	public void Play()
	{
		startTime = Time.time;
		isPlaying = true;
		// A speed of zero keeps the clip from advancing on its own, so only Update moves it.
		animationState.speed = 0f;
		camAnimation.Play(animationName);
		StartShake();
	}

	public void SetAnimationClip(string animationName)
	{
		this.animationName = animationName;
		animationState = camAnimation[animationName];
	}

	public void Reset()
	{
		isPlaying = false;
		camAnimation.Sample(animationName, 0f);
		animationState.normalizedTime = 0f;
		StopShake();
	}

	private void StartShake()
	{
		if (shaker)
		{
			shaker.StartShake(1f);
		}
	}

	private void StopShake()
	{
		if (shaker)
		{
			shaker.StopShake();
		}
	}
}
