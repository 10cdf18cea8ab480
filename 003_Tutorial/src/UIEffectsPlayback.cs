/*
 * Drives a set of UIEffect components from 0 to 1 over effectsDuration seconds. Play resets
 * progress and starts it. Each Update adds the frame's share of the duration and pushes the value
 * to every effect; at 1 it either loops back to 0 or stops and raises PlaybackFinished. Stop
 * restores the effects' saved initial state, and FinishImmediately stops and then sets every
 * effect to its end value.
 */
using System;
using UnityEngine;
using Dranera.Utils.Unity;

public sealed class UIEffectsPlayback : UIControlAnimation
{
    [SerializeField]
    private float effectsDuration = 1f;
    
    [SerializeField]
    private UIEffect[] effects;

    [SerializeField]
    private bool loopMode;

    private float playbackNormalizedProgress;

    public event Action PlaybackFinished;

    public bool IsPlaybackActive
    {
        get;
        private set;
    }

    public float NormalizedProgress
    {
        get
        {
            return playbackNormalizedProgress;
        }

        set
        {
            playbackNormalizedProgress = Mathf.Clamp01(value);
        }
    }

    public float PlaybackDuration
    {
        get
        {
            return effectsDuration;
        }

        set
        {
            effectsDuration = value;
        }
    }

    public bool LoopMode
    {
        get
        {
            return loopMode;
        }

        set
        {
            loopMode = value;
        }
    }

    private void Update()
    {
        if (IsPlaybackActive)
        {
            IncreasePlaybackProgress();
        }
    }

    [ContextMenu("Play")]
    public override void Play()
    {
        playbackNormalizedProgress = 0f;

        foreach (UIEffect effect in effects)
        {
            // Initial state is saved only when the playback is not already running, so restarting
            // mid-play keeps the state from before the first Play.
            if (!IsPlaybackActive)
            {
                effect.SaveInitialState();
            }

            effect.SetProgress(0f);
        }

        IsPlaybackActive = true;
    }

    [ContextMenu("Stop")]
    public override void Stop()
    {
        if (IsPlaybackActive)
        {
            IsPlaybackActive = false;

            foreach (UIEffect effect in effects)
            {
                effect.ResetToInitialState();
            }
        }
    }

    public void FinishImmediately()
    {
        // Stop restores the initial state only if the playback is running, and then every effect
        // is set to 1. PlaybackFinished is not raised.
        Stop();

        foreach (UIEffect effect in effects)
        {
            effect.SetProgress(1f);
        }
    }

    private void IncreasePlaybackProgress()
    {
        playbackNormalizedProgress = GetUpdatedNormalizedProgress();
        SetEffectsValue(playbackNormalizedProgress);

        if (playbackNormalizedProgress >= 1f)
        {
            HandleFinishedPlayback();
        }
    }

    private float GetUpdatedNormalizedProgress()
    {
        // A zero duration finishes on the first Update instead of dividing by zero.
        if (Math.Abs(effectsDuration) < Mathf.Epsilon)
        {
            return 1f;
        }

        // Example: with a duration of 2 s and 0.5 s frames, each frame adds 0.25, so progress
        // reaches 1 on the fourth frame.
        return Mathf.Clamp01(playbackNormalizedProgress + (Time.deltaTime / effectsDuration));
    }

    private void HandleFinishedPlayback()
    {
        if (loopMode)
        {
            // Looping resets progress to 0 without raising PlaybackFinished, so a loop ends only
            // through Stop or FinishImmediately.
            RestartPlayback();
        }
        else
        {
            FinishPlayback();
        }
    }

    private void RestartPlayback()
    {
        playbackNormalizedProgress = 0f;
    }

    private void FinishPlayback()
    {
        IsPlaybackActive = false;
        OnPlaybackFinished();
    }

    private void SetEffectsValue(float progress)
    {
        foreach (UIEffect effect in effects)
        {
            effect.SetProgress(progress);
        }
    }

    private void OnPlaybackFinished()
    {
        Action handler = PlaybackFinished;

        if (handler != null)
        {
            handler();
        }
    }

    [ContextMenu("Collect FX components")]
    private void CollectEffects()
    {
        // Editor helper that collects the UIEffect components on this same GameObject.
        effects = gameObject.GetComponents<UIEffect>();
    }
}
