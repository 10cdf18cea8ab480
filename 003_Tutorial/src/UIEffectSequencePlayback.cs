/*
 * Plays a list of UIEffectsPlayback components one after another, each after its own delay. Play
 * copies the parallel playbacks and delays arrays into a queue. ProcessQueue dequeues the next
 * entry, and a coroutine starts it after its delay. While the sequence is active, the playback's
 * PlaybackFinished calls back into ProcessQueue, and an empty queue ends the sequence and raises
 * PlaybackFinished. Stop and FinishImmediately break this chain by clearing the active flag and
 * stopping the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class UIEffectSequencePlayback : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private UIEffectsPlayback[] playbacks;

    /// <summary>
    /// delays[i] is the wait before playbacks[i] starts, counted from the moment the previous
    /// playback finished. The array needs at least as many entries as playbacks.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private float[] delays;

    private Queue<PlaybackObject> playbackQueue = new Queue<PlaybackObject>();
    private PlaybackObject currentPlaybackObject;

    public event Action PlaybackFinished;

    public bool IsPlaybackActive
    {
        get;
        private set;
    }

    public void Play()
    {
        if (!ValidatePlaybacks())
        {
            return;
        }

        playbackQueue = new Queue<PlaybackObject>();

        for (int i = 0; i < playbacks.Length; ++i)
        {
            UIEffectsPlayback playback = playbacks[i];
            float delay = delays[i];

            // Example: with delays 0.5 and 1 and playback durations 2 and 1, the first starts at
            // 0.5 s and finishes at 2.5 s. The second starts at 3.5 s, and the sequence finishes
            // at 4.5 s.
            playbackQueue.Enqueue(new PlaybackObject(playback, delay));
        }

        IsPlaybackActive = true;
        ProcessQueue();
    }

    public void Stop()
    {
        IsPlaybackActive = false;
        // Stop before any Play finds an empty queue.
        StopAllCoroutines();
        playbackQueue.Clear();

        if (currentPlaybackObject != null)
        {
            currentPlaybackObject.Playback.Stop();
        }
    }

    public void FinishImmediately()
    {
        IsPlaybackActive = false;
        StopAllCoroutines();

        if (currentPlaybackObject != null)
        {
            // The handler is removed so a later finish from this playback cannot reach the
            // sequence. Its effects then jump to their end values, as do those of every playback
            // still in the queue.
            currentPlaybackObject.Playback.PlaybackFinished -= Playback_PlaybackFinished;
            currentPlaybackObject.Playback.FinishImmediately();
        }

        foreach (PlaybackObject playbackObj in playbackQueue)
        {
            playbackObj.Playback.FinishImmediately();
        }

        OnPlaybackFinished();
        playbackQueue.Clear();
    }

    private void ProcessQueue()
    {
        if (playbackQueue.Count > 0)
        {
            currentPlaybackObject = playbackQueue.Dequeue();
            StartCoroutine(PlayDelayed(currentPlaybackObject.Delay));
        }
        else
        {
            // An empty playbacks array lands here at once, so Play raises PlaybackFinished
            // immediately.
            IsPlaybackActive = false;
            OnPlaybackFinished();
        }
    }

    private IEnumerator PlayDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (currentPlaybackObject != null)
        {
            // Unsubscribing first keeps exactly one handler attached when the same playback is
            // started again.
            currentPlaybackObject.Playback.PlaybackFinished -= Playback_PlaybackFinished;
            currentPlaybackObject.Playback.PlaybackFinished += Playback_PlaybackFinished;
            currentPlaybackObject.Playback.Play();
        }
    }

    private void Playback_PlaybackFinished()
    {
        // A finish that arrives after Stop or FinishImmediately is ignored, so the queue does not
        // advance.
        if (IsPlaybackActive)
        {
            ProcessQueue();
        }
    }

    private bool ValidatePlaybacks()
    {
        if (playbacks.Length <= 1)
        {
            return true;
        }

        List<UIEffectsPlayback> playbacksWithoutLast = new List<UIEffectsPlayback>(playbacks.TrimEnd(playbacks.Length - 1));

        // Only the last playback may loop. A looping playback never raises PlaybackFinished, so it
        // would stall every entry after it.
        if (playbacksWithoutLast.Any(playback => playback.LoopMode))
        {
            Logger.LogError("A loop playback detected in the collection and it is not last element. Can't start this sequence!");
            return false;
        }

        return true;
    }

    private void OnPlaybackFinished()
    {
        if (PlaybackFinished != null)
        {
            PlaybackFinished();
        }
    }

    private class PlaybackObject
    {
        public PlaybackObject(UIEffectsPlayback playback, float delay)
        {
            Playback = playback;
            Delay = delay;
        }

        public UIEffectsPlayback Playback
        {
            get;
            private set;
        }

        public float Delay
        {
            get;
            private set;
        }
    }
}
