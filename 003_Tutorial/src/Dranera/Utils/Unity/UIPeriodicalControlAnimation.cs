using UnityEngine;

namespace Dranera.Utils.Unity
{
    /// <summary>
    /// Provides infinite animation of controls with random breaks between every set.
    /// </summary>
    public abstract class UIPeriodicalControlAnimation : UIControlAnimation
    {
        /// <summary>
        /// Duration of a single animation set.
        /// </summary>
        [Tooltip("Duration of a single animation set.")]
        [SerializeField]
        private float singleSetDuration = 2f;

        /// <summary>
        /// Prior animation curve.
        /// </summary>
        [Tooltip("Prior animation curve.")]
        [SerializeField]
        private SerializedAnimationCurve priorAnimationCurve;

        /// <summary>
        /// Animation curve, defining the way value changes over time.
        /// </summary>
        [Tooltip("Animation curve, defining the way value changes over time.")]
        [SerializeField]
        private AnimationCurve animationCurve;

        /// <summary>
        /// Parameters of affine function which transforms the output of animation curve.
        /// </summary>
        [Tooltip("Parameters of affine function which transforms the output of animation curve.")]
        [SerializeField]
        private AffineFunctionParams curveTransformation;

        /// <summary>
        /// Minimal delay in seconds between sets.
        /// </summary>
        [Tooltip("Minimal delay in seconds between sets.")]
        [SerializeField]
        private float minDelayBetweenSets = 3f;

        /// <summary>
        /// Maximal delay in seconds between sets.
        /// </summary>
        [Tooltip("Maximal delay in seconds between sets.")]
        [SerializeField]
        private float maxDelayBetweenSets = 3f;

        private PlaybackSettings playbackSettings;

        #region Unity lifecycle

        /// <summary>
        /// Starts with a non-playing settings object so Update is a no-op until Play.
        /// </summary>
        protected virtual void Awake()
        {
            playbackSettings = new PlaybackSettings();
        }

        /// <summary>
        /// Each set waits out its delay, then plays for singleSetDuration, then starts a new set
        /// with a fresh random delay.
        /// </summary>
        private void Update()
        {
            if (playbackSettings.IsPlaying)
            {
                if (playbackSettings.WaitTime > 0f)
                {
                    playbackSettings.WaitTime -= Time.deltaTime;
                }
                else if (playbackSettings.CurrentIterationPlayedTime < playbackSettings.CurrentIterationDuration)
                {
                    EvaluateCurrentIterationAnimation();        
                }
                else
                {
                    // Every later set waits a random delay; only the first can start immediately.
                    playbackSettings = GetIteratonPlaybackSettings(true);
                }
            }
        }
        
        #endregion

        #region Public section

        public override void Play()
        {
            StartAnimation(true);
        }

        public void StartAnimation(bool immediately)
        {
            // Replacing the settings restarts the set from time zero even if one was playing.
            playbackSettings = GetIteratonPlaybackSettings(!immediately);
        }

        public override void Stop()
        {
            // Stop puts the control back at the curve's start value, not at its inspector value.
            playbackSettings = new PlaybackSettings();
            ResetValue();
        }

        /// <summary>
        /// Sets the value of some property of control.
        /// </summary>
        /// <param name="value">value of the created property.</param>
        protected abstract void SetValue(float value);

        #endregion

        #region Private & protected section

        private PlaybackSettings GetIteratonPlaybackSettings(bool needWait)
        {
            return new PlaybackSettings
                   {
                       IsPlaying = true,
                       CurrentIterationDuration = singleSetDuration,
                       CurrentIterationPlayedTime = 0f,
                       WaitTime = needWait ? GetDelayBetweenSets() : 0f
                   };
        }

        private void ResetValue()
        {
            // Uses the curve value with the affine transform applied, like values set during
            // playback.
            SetValue(GetValue(0f));
        }

        private void EvaluateCurrentIterationAnimation()
        {
            playbackSettings.CurrentIterationPlayedTime += Time.deltaTime;
            // Normalized time can slightly exceed 1 on the last frame, so the curve is sampled
            // just past its end.
            float value = GetValue(playbackSettings.CurrentIterationPlayedTime / playbackSettings.CurrentIterationDuration);
            SetValue(value);
        }

        private float GetValue(float normalizedTime)
        {
            float curveValue = EvaluateCurveValue(normalizedTime);
            // Example: offset 1 and scale 0.2 turn a curve value of 0.5 into 1.1.
            return curveTransformation.ValueOffset + curveValue * curveTransformation.ValueScale;
        }

        private float GetDelayBetweenSets()
        {
            // Equal min and max, as the defaults are, give a fixed 3 s gap.
            return Random.Range(minDelayBetweenSets, maxDelayBetweenSets);
        }
        
        private float EvaluateCurveValue(float normTime)
        {
            // A serialized prior curve, when assigned, takes precedence over the plain
            // AnimationCurve.
            return priorAnimationCurve ? priorAnimationCurve.Evaluate(normTime) : animationCurve.Evaluate(normTime);
        }

        private class PlaybackSettings
        {
            public bool IsPlaying { get; set; }

            public float CurrentIterationDuration { get; set; }

            public float CurrentIterationPlayedTime { get; set; }

            public float WaitTime { get; set; }
        }
        #endregion

    }
}
