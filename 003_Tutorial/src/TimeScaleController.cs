/*
 * A persistent singleton, hidden in the hierarchy, that drives Time.timeScale through a slow
 * motion sequence. It first tweens down to a fraction of the current scale, then holds, then
 * tweens back up and finishes through StopSlowMotion. Each phase is timed with
 * realtimeSinceStartup, so it lasts real seconds even while the scale changes. SetSpeedMultiplier
 * sets the base scale that slow motion returns to.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class TimeScaleController : PersistentGenericSingleton<TimeScaleController>
{
    private const float DEFAULT_TIME_SCALE = 1f;

    private float minimalSlowMotionTimeScale;

    private float timeScaleBeforeSlowMotion;

    public bool IsInSlowMotion { get; private set; }

	protected override void Awake()
	{
		base.Awake();
        this.gameObject.hideFlags = HideFlags.HideInHierarchy;
	}

    public void StopSlowMotion()
    {
        this.StopAllCoroutines();
        Time.timeScale = this.timeScaleBeforeSlowMotion;
        this.IsInSlowMotion = false;
    }

    public void PlaySlowMotionPeriod(float minTimeScaleMultiplier, float slowdownPeriod, float constTimeSpeedPeriod, float speedUpPeriod)
    {
        if (this.IsInSlowMotion)
        {
            // Stopping first restores the earlier scale before it is recorded again, so a new
            // period does not start from a scale left partway through a tween.
            this.StopSlowMotion();
        }

        this.timeScaleBeforeSlowMotion = Time.timeScale;
        // For example, a multiplier of 0.2 with a current scale of 2 gives 0.4.
        this.minimalSlowMotionTimeScale = minTimeScaleMultiplier * timeScaleBeforeSlowMotion;

        // The hold and speed-up phases start only when the slowdown tween calls this on
        // completion.
        Action onComplete = new Action(() => { StartCoroutine(WaitAndSpeedUpTime(constTimeSpeedPeriod, speedUpPeriod)); });
        StartCoroutine(TweenTimeScaleCoroutine(timeScaleBeforeSlowMotion, minimalSlowMotionTimeScale, slowdownPeriod, onComplete));

        this.IsInSlowMotion = true;
    }

    public void SetSpeedMultiplier(float speedFactor)
    {
        Time.timeScale = DEFAULT_TIME_SCALE * speedFactor;
        // Also sets the scale that slow motion returns to.
        timeScaleBeforeSlowMotion = Time.timeScale;
    }

    public void ResetSpeedMultiplier()
    {
        this.SetSpeedMultiplier(DEFAULT_TIME_SCALE);
    }

    private IEnumerator TweenTimeScaleCoroutine(float from, float to, float time, Action onCompleteMethod)
    {
        float timePassed = 0f;
        float tweenStartedRealTime = Time.realtimeSinceStartup;
        while (timePassed <= time)
        {
            Time.timeScale = Mathf.Lerp(from, to, timePassed / time);
            timePassed = Time.realtimeSinceStartup - tweenStartedRealTime;
            yield return null;
        }

        // Sets the exact target, because the last step inside the loop may stop short of it.
        Time.timeScale = to;
        onCompleteMethod();
    }

    private IEnumerator WaitAndSpeedUpTime(float delay, float speedUpPeriod)
    {
        float timePassed = 0f;
        float waitingStarted = Time.realtimeSinceStartup;
        while (timePassed < delay)
        {
            timePassed = Time.realtimeSinceStartup - waitingStarted;
            yield return null;
        }

        // Finishing through StopSlowMotion sets the recorded scale and clears IsInSlowMotion.
        StartCoroutine(TweenTimeScaleCoroutine(this.minimalSlowMotionTimeScale, timeScaleBeforeSlowMotion, speedUpPeriod, this.StopSlowMotion));
    }
}
